/*
 * Adds a write-only rectSize to GUIBrowserUI that sets the browser's size.
 */
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser {
    public partial class GUIBrowserUI {
        protected Vector2 rectSize {
            set { browser.size = value; }
        }
    }
}
