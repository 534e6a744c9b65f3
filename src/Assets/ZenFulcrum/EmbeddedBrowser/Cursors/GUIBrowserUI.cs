using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenFulcrum.EmbeddedBrowser {
    [RequireComponent(typeof(RawImage)), RequireComponent(typeof(GUITextBoxInjector)), Obsolete("Do not use GUIBrowserUI. It is provided for reference only.")]
    public partial class GUIBrowserUI : MonoBehaviour, IBrowserUI, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler {

        //arrow cursors don't really need a custom cursor. If you want gui images (like the hand), etc to display via a gui browser,
        //put it here.
        [Serializable]
        public class Cursors {
            public Texture
                arrow,
                link, //hand
                text, //insertion point
                pointer
            ;
        }

        public Cursors cursors;
        public Browser browser;
        public BrowserClient browserClient { get;  set; }

        /// Current desired cursor.
        /// Reset to "auto" on page load since browsers do that.
        public string desiredCursor {get; protected set; }
        public Texture2D cursor { get; protected set; }

        protected RawImage image;

        //true if we believe the mouse to be over this page
        //used to animate mouseenter / mouseexit were Unity UI isn't involved.
        public bool mouseOver {get; protected set; }

        /// <summary>
        /// After each frame, sizes the browser to the image rect, frees the previous temporary
        /// texture, then assigns a new one.
        /// </summary>
        private IEnumerator onEndOfFrame() {
            while (true) {
                yield return new WaitForEndOfFrame();
                if (image.texture != null) {
                    // The size only follows the rect once a texture is showing; before that, the
                    // size OnEnable guessed is used.
                    browser.size = image.rectTransform.rect.size;

                    // Only RenderTextures go back through ReleaseTemporary; other texture types
                    // are left as they are.
                    if (image.texture != null && image.texture is RenderTexture) {
                        //cleanup
                        RenderTexture.ReleaseTemporary(image.texture as RenderTexture);
                    }
                }
                // If either dimension is zero or less, no texture is made and the image shows
                // nothing.
                if (browser.size.x > 0 && browser.size.y > 0) {
                    image.texture = browser.renderer.makeTexture();
                } else {
                    image.texture = null;
                }
            }
        }

        Coroutine onEndOfFrameRunner;

        protected virtual void OnEnable() {
            image = GetComponent<RawImage>();
            // A browser set in the inspector wins; otherwise the nearest Browser on this object or
            // its parents is used.
            if (browser == null) browser = GetComponentInParent<Browser>();

            //our canvas might not know its own dimensions yet. Make a best guess.
            var pxRect = UIUtil.GetPixelRect(image.rectTransform);
            // A zero-sized rect means layout hasn't run yet, so the existing rectSize is kept.
            if (pxRect.width > 0 && pxRect.height > 0) {
                rectSize = pxRect.size;
            }

            // The handle is kept so OnDisable can stop this loop.
            onEndOfFrameRunner = StartCoroutine(onEndOfFrame());
        }

        protected virtual void OnDisable() {
            if (onEndOfFrameRunner != null) StopCoroutine(onEndOfFrameRunner);
        }

#region Input state

        public void OnSelect(BaseEventData eventData) {
            //we could call this instead of onFocus in GUITextBoxInjector. It's cleaner (handles right mouse click pasting), but has a bug on iOS in that it won't display the on screen keyboard.
        }

        public void OnDeselect(BaseEventData eventData) {
        }

        /// <summary>
        /// mouseOver follows Unity UI enter and exit events on this graphic.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData) {
            mouseOver = true;
        }

        public void OnPointerExit(PointerEventData eventData) {
            mouseOver = false;
        }

        public void OnPointerDown(PointerEventData eventData) {
            //this won't fire if mouse is captured, so we'll 
            //at least know that we're mouse over if we receive this event.
            mouseOver = true; 
        }

#endregion
    }
}
