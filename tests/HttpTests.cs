// The HTTP handlers and the keep-alive client, through the player's example.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class HttpTests
{
    [Fact]
    public async Task TheExampleServesBothHandlersAndKeepAliveLogsThreeStatusesPerRun()
    {
        // Port 0 makes the listener take a free loopback port. It is stopped again at once so the
        // example can bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // The variable maps google.com to the local port and is cleared in finally, so later tests
        // never see it.
        Environment.SetEnvironmentVariable("STANDIN_HOSTS", "google.com=127.0.0.1:" + port);
        try
        {
            TestGame.Reset();
            TestGame.Run("example http " + port);
            using var client = new HttpClient();
            var hello = await client.GetAsync($"http://127.0.0.1:{port}/hello");
            Assert.Equal(HttpStatusCode.OK, hello.StatusCode);
            Assert.Equal("Hello, World!", await hello.Content.ReadAsStringAsync());
            var json = await client.GetAsync($"http://127.0.0.1:{port}/json");
            Assert.Equal("application/json", json.Content.Headers.ContentType.MediaType);
            Assert.Equal("{\"boo\":\"ya!\"}", await json.Content.ReadAsStringAsync());

            // Statuses counts log lines that are exactly "200" after trimming. RunUntil steps one
            // frame and sleeps 2 ms per pass, and it fails with the log after 3000 passes.
            int Statuses() => TestGame.Log.Split('\n').Count(l => l.Trim() == "200");
            void RunUntil(int count)
            {
                for (int i = 0; Statuses() < count; i++) { Assert.True(i < 3000, TestGame.Log); Engine.Frame(); Thread.Sleep(2); }
            }
            // The first run must log three statuses. After one more frame, Restart must log three
            // more, for six in all.
            RunUntil(3);
            Engine.Frame();
            Engine.ClickGui("Restart");
            RunUntil(6);
        }
        finally { Environment.SetEnvironmentVariable("STANDIN_HOSTS", null); }
    }
}
