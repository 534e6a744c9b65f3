using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenFulcrum.EmbeddedBrowser {
    [RequireComponent(typeof(RawImage)), RequireComponent(typeof(GUITextBoxInjector))]
    public class PointerUIGUI : PointerUIBase, IBrowserUI, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler {

        public RawImage image;

        /// <summary>
        /// Same per-frame cycle: take the size from the rect, release the old temporary
        /// RenderTexture, then make a new texture. Nothing is shown when either dimension is zero.
        /// </summary>
        private IEnumerator onEndOfFrame() {
            while (true) {
                yield return new WaitForEndOfFrame();
                if (image.texture != null) {
                    size = image.rectTransform.rect.size;

                    if (image.texture != null && image.texture is RenderTexture) {
                        //cleanup
                        RenderTexture.ReleaseTemporary((RenderTexture) image.texture);
                    }
                }
                if (size.x > 0 && size.y > 0) {
                    image.texture = renderer.makeTexture();
                } else {
                    image.texture = null;
                }
            }
        }

        Coroutine onEndOfFrameRunner;

        protected virtual void OnEnable() {
            // This overwrites any inspector value with the RawImage on this object.
            image = GetComponent<RawImage>();

            //our canvas might not know its own dimensions yet. Make a best guess.
            var pxRect = UIUtil.GetPixelRect(image.rectTransform);
            // An empty rect means the canvas hasn't laid out yet, so the previous rectSize is
            // kept.
            if (pxRect.width > 0 && pxRect.height > 0) {
                rectSize = pxRect.size;
            }

            // The handle is kept so OnDisable can stop the loop.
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
