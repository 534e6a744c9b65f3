/*
 * Base for pointer UI components: it looks up the Browser on its own object afresh on each access
 * and passes rectSize and size through to that browser's size.
 */
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser {
    public abstract class PointerUIBase : MonoBehaviour, IBrowserUI {
        protected Browser browser => GetComponent<Browser>();

        public bool mouseOver { get; protected set; }

        protected Vector2 size { get => browser.size; set => browser.size = value; }

        protected Vector2 rectSize { set => size = value; }

        protected Browser renderer => browser.renderer;
    }
}
