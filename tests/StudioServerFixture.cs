/*
 * Runs a separate dotnet process that serves files from a temporary directory on a free loopback
 * port. HttpClient is routed through it as the default proxy, and every line the process prints is
 * kept. Serve writes or deletes files in that directory, Count searches the collected lines, and
 * Dispose restores a direct proxy, kills the process and removes the directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

/// <summary>Runs the studio server stand-in on a free port and sends the game's HTTP calls to it until disposed.</summary>
public sealed class StudioServerFixture : IDisposable
{
    readonly string dir = Directory.CreateTempSubdirectory("studio").FullName;
    readonly List<string> lines = new List<string>();
    readonly Process server;

    public StudioServerFixture()
    {
        // Port 0 lets the system pick a free port. The listener is stopped again so the server
        // process can bind that port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        string repo = AppContext.BaseDirectory;
        // Walks up from the test binaries to the folder holding Game.csproj to locate the server
        // project.
        while (!File.Exists(Path.Combine(repo, "Game.csproj")))
        {
            repo = Path.GetDirectoryName(repo);
        }
        var started = new ManualResetEventSlim();
        server = Process.Start(new ProcessStartInfo("dotnet", "run --no-build --project " + Path.Combine(repo, "stubs/StudioServer") + " -- --port " + port + " --dir " + dir)
        {
            RedirectStandardOutput = true
        });
        server.OutputDataReceived += (sender, e) =>
        {
            lock (lines)
            {
                lines.Add(e.Data ?? string.Empty);
            }
            // The first line the server prints is taken as the sign that it has started.
            started.Set();
        };
        server.BeginOutputReadLine();
        if (!started.Wait(TimeSpan.FromSeconds(30)))
        {
            Dispose();
            throw new TimeoutException("the studio server did not start");
        }
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    /// <summary>Serves the text at the path, or stops serving it when text is null.</summary>
    public void Serve(string path, string text)
    {
        string file = Path.Combine(dir, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        if (text == null)
        {
            File.Delete(file);
        }
        else
        {
            File.WriteAllText(file, text);
        }
    }

    /// <summary>How many lines the server printed that contain the text.</summary>
    public int Count(string text)
    {
        // Output arrives asynchronously, so the sleep gives lines from requests just made time to
        // be collected.
        Thread.Sleep(200);
        lock (lines)
        {
            return lines.Count(line => line.Contains(text));
        }
    }

    public void Dispose()
    {
        // A WebProxy with no address restores direct connections for later tests.
        HttpClient.DefaultProxy = new WebProxy();
        server.Kill(true);
        server.WaitForExit();
        Directory.Delete(dir, true);
    }
}
