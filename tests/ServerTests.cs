/*
 * Runs the built server under mono as a child process and checks its console output and UDP
 * behaviour on port 7860. Each test gets a fresh process from the field initializer. The
 * constructor queues every stdout line with its arrival time, NextLine takes them in order and
 * fails after ten seconds without one, and Dispose kills the process.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

public class ServerTests : IDisposable
{
    const string Heartbeat = "UDP Server is running...";

    readonly Process program = Process.Start(new ProcessStartInfo("mono", "bin/Debug/net48/server.exe")
    {
        WorkingDirectory = Path.Combine(AppContext.BaseDirectory, "../../../.."),
        RedirectStandardInput = true,
        RedirectStandardOutput = true,
    });
    readonly BlockingCollection<(DateTime time, string text)> lines = new();

    public ServerTests()
    {
        program.OutputDataReceived += (_, e) => { if (e.Data != null) lines.Add((DateTime.Now, e.Data)); };
        program.BeginOutputReadLine();
    }

    public void Dispose() => program.Kill();

    (DateTime time, string text) NextLine()
    {
        Assert.True(lines.TryTake(out var line, 10000));
        return line;
    }

    [Fact]
    public void EchoesEachDatagramAndLogsIt()
    {
        Assert.Equal(Heartbeat, NextLine().text);
        using var client = new UdpClient("127.0.0.1", 7860);
        client.Client.ReceiveTimeout = 5000;
        // The large datagram's log line is taken unchecked, so later NextLine calls line up with
        // the short messages.
        client.Send(new byte[65500], 65500);
        NextLine();
        foreach (var text in new[] { "first", "second" })
        {
            var data = Encoding.UTF8.GetBytes(text);
            client.Send(data, data.Length);
            IPEndPoint sender = null;
            Assert.Equal("Message received: " + text, Encoding.UTF8.GetString(client.Receive(ref sender)));
            Assert.Equal($"Received from {client.Client.LocalEndPoint}: {text}", NextLine().text);
        }
    }

    [Fact]
    public void LogsHeartbeatEveryFiveSeconds()
    {
        var first = NextLine();
        var second = NextLine();
        Assert.Equal(Heartbeat, first.text);
        Assert.Equal(Heartbeat, second.text);
        Assert.InRange((second.time - first.time).TotalSeconds, 4.5, 6);
    }

    [Fact]
    public void QuitStopsBothLoopsAndReleasesThePort()
    {
        Assert.Equal(Heartbeat, NextLine().text);
        program.StandardInput.Close();
        Assert.False(program.WaitForExit(500));
        // Binding 7860 throws if the server still holds the port, so this checks that quitting
        // released it.
        new UdpClient(7860).Dispose();
        // Main sleeps 6000 ms after sending OnApplicationQuit, which is why the process outlives
        // 500 ms but exits within ten seconds.
        Assert.True(program.WaitForExit(10000));
        program.WaitForExit();
        Assert.Equal(0, program.ExitCode);
        // After the first heartbeat, quitting must produce no further output.
        Assert.Empty(lines);
    }
}
