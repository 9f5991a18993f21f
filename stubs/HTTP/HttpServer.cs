// Stand-in for the UniWeb HTTP server (namespace HTTP.Server): handlers by path, served by HttpListener on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP.Server
{
    public abstract class HttpRequestHandler
    {
        public virtual void GET(HTTP.Request request)
        {
            request.response.status = 405;
            request.response.message = "Method Not Allowed";
        }
    }

    public class HttpServer
    {
        readonly int _port;
        readonly Dictionary<string, HttpRequestHandler> _handlers = new Dictionary<string, HttpRequestHandler>();
        HttpListener _listener;

        public HttpServer(int port) { _port = port; }

        public void Register(string path, HttpRequestHandler handler) => _handlers[path] = handler;

        public void Start()
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add($"http://127.0.0.1:{_port}/");
            _listener.Start();
            Debug.Log($"HTTP server listening on http://127.0.0.1:{_port}/");
            var listener = _listener;
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    Serve(context);
                }
            });
        }

        public void Stop()
        {
            _listener?.Close();
            _listener = null;
        }

        void Serve(HttpListenerContext context)
        {
            var request = new HTTP.Request(context.Request.HttpMethod, context.Request.Url.ToString());
            var response = request.response;
            if (!_handlers.TryGetValue(context.Request.Url.AbsolutePath, out var handler))
            {
                response.status = 404;
                response.message = "Not Found";
                response.Text = "Not Found";
            }
            else if (request.method != "GET")
            {
                response.status = 405;
                response.message = "Method Not Allowed";
            }
            else
            {
                try { handler.GET(request); }
                catch (Exception e)
                {
                    response.status = 500;
                    response.message = "Internal Server Error";
                    response.Text = e.Message;
                }
            }
            var output = context.Response;
            output.StatusCode = response.status;
            output.StatusDescription = response.message ?? "";
            foreach (var h in response.headers.Values)
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) output.ContentType = h.Value;
                else output.Headers[h.Key] = h.Value;
            output.ContentLength64 = response.bytes.Length;
            output.OutputStream.Write(response.bytes, 0, response.bytes.Length);
            output.Close();
        }
    }
}
