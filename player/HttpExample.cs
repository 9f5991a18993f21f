// Starts the HTTP stand-in's example: a server on 127.0.0.1:PORT with the game's two handlers, and the KeepAliveExample client.
using HTTP.Server;
using UnityEngine;

public static class HttpExample
{
    static HttpServer _server;

    public static void Start(int port)
    {
        _server?.Stop();
        _server = new HttpServer(port);
        _server.Register("/", new HelloWorldHandler());
        _server.Register("/hello", new HelloWorldHandler());
        _server.Register("/json", new AnotherHelloWorldHandler());
        _server.Start();
        new GameObject("KeepAliveExample").AddComponent<KeepAliveExample>();
    }
}
