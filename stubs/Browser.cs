// Stand-in for the embedded Chromium: hands on to Debian's chromium through PuppeteerSharp.
using System;
using System.Text.Json;
using System.Threading.Tasks;
using PuppeteerSharp;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser.Promises;

namespace ZenFulcrum.EmbeddedBrowser {
    public class Browser : MonoBehaviour {
        private static readonly Lazy<Task<IBrowser>> chromium = new Lazy<Task<IBrowser>>(launch);
        private Task<IPage> page;

        public Vector2 size;
        public Browser renderer => this;

        public bool IsLoaded => page?.IsCompletedSuccessfully == true;

        public void LoadURL(string url, bool force) => page = open(page, url);

        public Promise<object> EvalJS(string script, string scriptURL) => settle(loaded => loaded.EvaluateExpressionAsync<JsonElement?>(script));

        public Promise<object> CallFunction(string name, params object[] arguments) => settle(loaded => loaded.EvaluateFunctionAsync<JsonElement?>(name, arguments));

        private static async Task<IBrowser> launch() {
            var browser = await Puppeteer.LaunchAsync(new LaunchOptions { ExecutablePath = "/usr/bin/chromium", Args = new[] { "--no-sandbox" } });
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => browser.Process.Kill(true);
            return browser;
        }

        private static async Task<IPage> open(Task<IPage> previous, string url) {
            var loaded = previous != null ? await previous : await (await chromium.Value).NewPageAsync();
            await loaded.GoToAsync(url);
            return loaded;
        }

        /// <summary>
        /// Blocks until the page and the script finish, so the returned promise is already resolved
        /// or rejected, whereas the embedded browser's promises settle later, once its browser
        /// process answers.
        /// </summary>
        private Promise<object> settle(Func<IPage, Task<JsonElement?>> evaluate) {
            var promise = new Promise<object>();
            try {
                JsonElement? value = evaluate(page.Result).GetAwaiter().GetResult();
                promise.Resolve(value?.ValueKind == JsonValueKind.String ? value.Value.GetString() : value);
            } catch (Exception error) {
                promise.Reject(error);
            }
            return promise;
        }

        //renders nothing: a blank texture of the browser's size
        public Texture makeTexture() => RenderTexture.GetTemporary((int)size.x, (int)size.y);
    }
}
