// Stand-in for the SchizoWeb request library (SchizoWeb, SchizoWeb.Unity): JSON GET requests on HttpClient, answered on the main thread.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace SchizoWeb
{
    public enum HttpMethod { Get }

    public class ServiceResponse
    {
        public int StatusCode;
        public string Body = "";
    }

    public class JSONServiceRequest
    {
        public JSONServiceRequest(string url, string file, HttpMethod requestType, bool shouldContainHeader, object[] tags)
        {
            Url = url;
            File = file;
        }

        public string Url { get; }
        public string File { get; }
        public string ContentType { get; set; }
        /// <summary>Given the decoded JSON body (MiniJSON objects).</summary>
        public Action<object> SuccessCallback { get; set; }
        public Action<string, ServiceResponse> FailureCallback { get; set; }
    }
}

namespace SchizoWeb.Unity
{
    public class BackendRequestManager : MonoBehaviour
    {
        static readonly HttpClient Client = new HttpClient();

        /// <summary>GETs url + file (host through Engine.RewriteUrl); a JSON body goes to SuccessCallback, anything else to FailureCallback, on the main thread. noCache asks caches along the way for a fresh copy.</summary>
        public void FireGetRequest(JSONServiceRequest request, bool noCache)
        {
            var url = Engine.RewriteUrl(request.Url + request.File);
            Task.Run(async () =>
            {
                var response = new ServiceResponse();
                string error = null;
                object decoded = null;
                try
                {
                    var message = new HttpRequestMessage(System.Net.Http.HttpMethod.Get, url);
                    if (!string.IsNullOrEmpty(request.ContentType)) message.Headers.TryAddWithoutValidation("Accept", request.ContentType);
                    if (noCache) message.Headers.TryAddWithoutValidation("Cache-Control", "no-cache");
                    using var result = await Client.SendAsync(message);
                    response.StatusCode = (int)result.StatusCode;
                    response.Body = await result.Content.ReadAsStringAsync();
                    if (!result.IsSuccessStatusCode) error = $"HTTP {response.StatusCode} {result.ReasonPhrase} for {url}";
                    else if ((decoded = MiniJSON.Json.Deserialize(response.Body)) == null) error = "The response from " + url + " is not JSON";
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                Engine.Post(() =>
                {
                    if (error == null) request.SuccessCallback?.Invoke(decoded);
                    else request.FailureCallback?.Invoke(error, response);
                });
            });
        }
    }
}
