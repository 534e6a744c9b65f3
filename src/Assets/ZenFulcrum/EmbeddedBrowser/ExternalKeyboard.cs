/*
 * Holds references to a Browser and an IBrowserUI; the same GameObject must also carry both
 * components.
 */
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser {
    [RequireComponent(typeof(Browser)), RequireComponent(typeof(IBrowserUI))]
    public class ExternalKeyboard : MonoBehaviour {
        public IBrowserUI ui;
        public Browser browser;
    }
}
