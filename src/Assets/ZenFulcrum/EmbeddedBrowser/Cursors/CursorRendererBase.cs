using System.Collections;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser {
    [RequireComponent(typeof(Canvas))]
    public abstract class CursorRendererBase : MonoBehaviour {
        /// <summary>
        /// Redraws once per frame after rendering finishes, looping until OnDisable stops the
        /// coroutine.
        /// </summary>
        private IEnumerator onEndOfFrame() {
            while (true) {
                yield return new WaitForEndOfFrame();
                render();
            }
        }

        /** Generate the cursor.
         * Draw to the component's texture.
         * Guaranteed to be desired type at time of the call.
         */
        protected abstract void render();

        private Coroutine running = null;

        protected virtual void OnEnable() {
            if (running == null) { //not be running if canvas hasn't updated.
                render();
            }

            // OnDisable stops and clears this handle, so each enable starts exactly one redraw
            // loop.
            running = StartCoroutine(onEndOfFrame());
        }

        protected virtual void OnDisable() {
            if (running != null) StopCoroutine(running);
            running = null;
        }
    }
}
