// Issue 16: the HTTP handlers and the keep-alive client, through the player's example.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class Issue16HttpTests
{
    [Fact]
    public void TheExampleServesBothHandlersAndKeepAliveLogsThreeStatusesPerRun()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("STANDIN_HOSTS", "google.com=127.0.0.1:" + port);
        try
        {
            TestGame.Reset();
            TestGame.Run("example http " + port);
            using var client = new HttpClient();
            var hello = client.GetAsync($"http://127.0.0.1:{port}/hello").Result;
            Assert.Equal(HttpStatusCode.OK, hello.StatusCode);
            Assert.Equal("Hello, World!", hello.Content.ReadAsStringAsync().Result);
            var json = client.GetAsync($"http://127.0.0.1:{port}/json").Result;
            Assert.Equal("application/json", json.Content.Headers.ContentType.MediaType);
            Assert.Equal("{\"boo\":\"ya!\"}", json.Content.ReadAsStringAsync().Result);
            Assert.Equal(HttpStatusCode.NotFound, client.GetAsync($"http://127.0.0.1:{port}/nothing").Result.StatusCode);

            int Statuses() => TestGame.Log.Split('\n').Count(l => l.Trim() == "200");
            void RunUntil(int count)
            {
                for (int i = 0; Statuses() < count; i++) { Assert.True(i < 3000, TestGame.Log); Engine.Frame(); Thread.Sleep(2); }
            }
            RunUntil(3);
            Engine.Frame();
            Engine.ClickGui("Restart");
            RunUntil(6);
        }
        finally { Environment.SetEnvironmentVariable("STANDIN_HOSTS", null); }
    }
}
