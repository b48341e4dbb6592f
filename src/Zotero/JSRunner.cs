/*
 * Sends JavaScript source as the body of a POST to a local HTTP endpoint on port 23119 and returns
 * the response body parsed as JSON, blocking the caller until the reply arrives.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace ZoteroAddin.Zotero
{
    /// <summary>
    /// 每一次都会新开一个JS运行器
    /// </summary>
    public static class JSRunner
    {
        // One client for every call, so connections are reused and none is left behind.
        private static readonly HttpClient client = new HttpClient();

        public static JToken RunJsCode(string jsCode, string password = "YOUR_DEBUG_BRIDGE_PASSWORD")
        {
            // Parsing happens outside the catch in RunJsCodeAsync, so a body that is not valid
            // JSON surfaces as a parse exception instead of the communication message.
            return JToken.Parse(RunJsCodeAsync(jsCode, password).GetAwaiter().GetResult());
        }

        private static async Task<string> RunJsCodeAsync(string jsCode, string password = "YOUR_DEBUG_BRIDGE_PASSWORD")
        {
            var content = new StringContent(jsCode);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/javascript");

            var request = new HttpRequestMessage()
            {
                Method = HttpMethod.Post,
                RequestUri = new Uri($"http://127.0.0.1:23119/debug-bridge/execute?password={password}"),
                Content = content
            };

            try
            {
                // ConfigureAwait(false) lets the remaining steps run on a pool thread, so blocking
                // with GetResult on the UI thread does not wait for a continuation queued back to
                // that thread.
                using (request)
                using (var response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsStringAsync();
                }
            }
            catch
            {
                // Any failure, including a non-success status from EnsureSuccessStatusCode, is
                // replaced by one message, and the original exception is not kept.
                throw new Exception("debug-bridge通讯失败。若Zotero已打开，请先安装debug-bridge插件!");
            }
        }
    }
}
