using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser {
    public static class UIUtil {
        //in pixels: the stand-in engine has no canvas scaling
        public static Rect GetPixelRect(RectTransform rectTransform) {
            return rectTransform.rect;
        }
    }
}
