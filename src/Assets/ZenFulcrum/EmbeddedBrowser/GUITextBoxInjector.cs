/*
 * Declares GUITextBoxInjector as a MonoBehaviour with no members.
 */
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser {
    public class GUITextBoxInjector : MonoBehaviour {}
}
