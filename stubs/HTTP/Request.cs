// Stand-in for the UniWeb HTTP client (namespace HTTP): requests sent with HttpClient, waited on from a coroutine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
    public class Headers
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public void Set(string name, string value) => Values[name] = value;
    }

    public class Response
    {
        public int status = 200;
        public string message = "OK";
        public byte[] bytes = new byte[0];
        public Headers headers = new Headers();

        public string Text
        {
            get => Encoding.UTF8.GetString(bytes);
            set => bytes = Encoding.UTF8.GetBytes(value ?? "");
        }
    }

    public class Request
    {
        static readonly HttpClient Client = new HttpClient();

        public string method;
        public string uri;
        public Exception exception;
        public Response response = new Response();
        volatile bool _done;

        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = uri;
        }

        public bool isDone => _done;

        /// <summary>Starts the request in the background (the host passed through Engine.RewriteUrl); yield the result to wait for it.</summary>
        public CustomYieldInstruction Send()
        {
            _done = false;
            Task.Run(async () =>
            {
                try
                {
                    var message = new HttpRequestMessage(new HttpMethod(method), Engine.RewriteUrl(uri));
                    using var result = await Client.SendAsync(message);
                    var r = new Response { status = (int)result.StatusCode, message = result.ReasonPhrase, bytes = await result.Content.ReadAsByteArrayAsync() };
                    foreach (var h in result.Headers) r.headers.Set(h.Key, string.Join(", ", h.Value));
                    foreach (var h in result.Content.Headers) r.headers.Set(h.Key, string.Join(", ", h.Value));
                    response = r;
                }
                catch (Exception e)
                {
                    exception = e;
                }
                _done = true;
            });
            return new Waiting(this);
        }

        class Waiting : CustomYieldInstruction
        {
            readonly Request _request;
            public Waiting(Request request) { _request = request; }
            public override bool keepWaiting => !_request.isDone;
        }
    }

    public static class JsonSerializer
    {
        /// <summary>Hashtables, dictionaries, lists, strings, numbers and bools to JSON text.</summary>
        public static string Encode(object obj) => MiniJSON.Json.Serialize(obj);
    }
}
