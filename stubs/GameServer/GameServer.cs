// Stands in for the game's config and time server, on 127.0.0.1 at the port given (8080 by
// default): GET /datetime.php answers the local time, /setting/jsonServerSetting.php?name=N the
// file data/setting/N.json, and any other path the file at that path under data/.
using System.Net;
using System.Text;

GameServer.Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
Thread.Sleep(Timeout.Infinite);

public static class GameServer
{
    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"Game server stand-in on http://127.0.0.1:{port}/");
        new Thread(() =>
        {
            while (listener.IsListening) Answer(listener.GetContext());
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context)
    {
        var request = context.Request;
        string path = request.Url.AbsolutePath, body = null;
        if (path == "/datetime.php") body = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        else
        {
            string file = path == "/setting/jsonServerSetting.php" ? "setting/" + request.QueryString["name"] + ".json" : path.TrimStart('/');
            file = Path.Combine(AppContext.BaseDirectory, "data", file);
            if (File.Exists(file)) body = File.ReadAllText(file);
        }
        context.Response.StatusCode = body == null ? 404 : 200;
        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body ?? "Not found"));
        context.Response.Close();
        Console.WriteLine($"GET {request.Url.PathAndQuery} {context.Response.StatusCode}");
    }
}
