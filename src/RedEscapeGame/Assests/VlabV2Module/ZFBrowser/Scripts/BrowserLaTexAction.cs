/*
 * Drives an embedded formula-editor page from Unity. LoadLatex opens a local HTML page under
 * StreamingAssets and, once it has loaded, hands a LaTeX string to the page's window.reload.
 * GetLatex reads the current LaTeX back through window.getLatexData. GetBase64Picture asks the
 * page to build an image, then polls window.getImageData until a non-empty string comes back. Each
 * public method finds the Browser under the given transform and returns silently when there is
 * none.
 */
using System;
using System.Collections;
using System.IO;
using Autofac;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;

namespace RalvoRo
{
    [Register(Singleton = true)]
    public class BrowserLaTexAction : IBrowserLaTexAction
    {
        public void LoadLatex(Transform root, string latex)
        {
            Browser browser = root.GetComponentInChildren<Browser>();
            if (null == browser)
            {
                return;
            }
            string uri = Application.dataPath + "/StreamingAssets/kityformula/dialogs/kityformula.html";
            string url = "file:///" + Path.GetFullPath(uri);
            
            Debug.LogFormat("[BrowserLaTexAction] load page url: {0}", url);
            browser.LoadURL(url, true); 
            
            // LoadURL returns before the page finishes loading, so the LaTeX is passed later by a
            // coroutine that waits for IsLoaded.
            Scheduler.Instance.StartCoroutine(ReloadLatexCo(browser, latex));
        }

        public void GetLatex(Transform root, Action<string> callback)
        {
            Browser browser = root.GetComponentInChildren<Browser>();
            if (null == browser)
            {
                return;
            }
            
            browser.EvalJS("window.getLatexData()", "scripted command").Then(latex =>
            {
                // The JavaScript result is cast to string, and the callback may be null.
                callback?.Invoke((string)latex);
            }).Done();
        }
        
        public void GetBase64Picture(Transform root, Action<string> callback)
        {
            Browser browser = root.GetComponentInChildren<Browser>();
            if (null == browser)
            {
                return;
            }
            
            browser.EvalJS("window.loadImageData()", "scripted command").Done();
            
            Scheduler.Instance.StartCoroutine(LoadBase64PictureCo(browser, callback));
        }
        
        private IEnumerator ReloadLatexCo(Browser browser, string latex)
        {
            while(!browser.IsLoaded) yield return new WaitForSeconds(0.1f);
            // Waits a further 0.1 s after IsLoaded turns true before calling into the page.
            yield return new WaitForSeconds(0.1f);

            browser.CallFunction("window.reload", latex).Done();

            yield return null;
        }

        private IEnumerator LoadBase64PictureCo(Browser browser, Action<string> callback)
        {
            string base64Str = string.Empty;

            // Polls every 0.1 s with a fresh EvalJS each time, with no timeout. Replies set
            // base64Str asynchronously, and the loop exits at the first check after any reply is
            // non-empty.
            while(string.IsNullOrEmpty(base64Str))
            {
                yield return new WaitForSeconds(0.1f);
                
                browser.EvalJS("window.getImageData()", "scripted command")
                    .Then(picture => base64Str = (string)picture)
                    .Done();
            }
                
            callback?.Invoke(base64Str);

            yield return null;
        }
    }
}
