// Stand-in for the studio's web server: counts installcount.php and click.php calls and prints
// them, and serves files from a folder for any other path. Start it with
// dotnet run --project stubs/StudioServer -- --port 8080 --dir FOLDER
// and point the game at it with http_proxy=http://127.0.0.1:PORT (absolute-URI requests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

public static class Program
{
    static readonly Dictionary<string, int> counts = new Dictionary<string, int>();

    public static void Main(string[] args)
    {
        int port = 8080;
        string dir = ".";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port")
            {
                port = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--dir")
            {
                dir = args[i + 1];
            }
        }
        dir = Path.GetFullPath(dir);

        HttpListener listener = new HttpListener();
        // The managed HttpListener matches absolute-URI (proxy) requests by their host, so only a
        // wildcard prefix takes them.
        listener.Prefixes.Add("http://*:" + port + "/");
        listener.Start();
        Console.WriteLine("studio server on http://127.0.0.1:" + port + "/ serving " + dir);

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                Handle(context, dir);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            finally
            {
                context.Response.Close();
            }
        }
    }

    static void Handle(HttpListenerContext context, string dir)
    {
        string path = context.Request.Url.AbsolutePath;
        string query = context.Request.Url.Query;
        string name = path.Substring(path.LastIndexOf('/') + 1);
        if (name == "installcount.php" || name == "click.php")
        {
            int count;
            counts.TryGetValue(name, out count);
            count++;
            counts[name] = count;
            Console.WriteLine(name + " #" + count + " " + query);
            Send(context.Response, 200, "text/plain", Encoding.UTF8.GetBytes("ok " + count));
            return;
        }

        string file = Path.Combine(dir, Uri.UnescapeDataString(path).TrimStart('/'));
        if (!File.Exists(file))
        {
            Console.WriteLine("404 " + path);
            Send(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            return;
        }
        Console.WriteLine("200 " + path);
        Send(context.Response, 200, "application/octet-stream", File.ReadAllBytes(file));
    }

    static void Send(HttpListenerResponse response, int status, string type, byte[] body)
    {
        response.StatusCode = status;
        response.ContentType = type;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
    }
}
