using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, cleared PlayerPrefs and fresh singletons, and builds the
/// example's scene, its server settings on the stand-in server (or on a closed port).
/// </summary>
public abstract class GameTest
{
    static readonly string server = StartServer();
    readonly StringWriter output = new StringWriter();

    static string StartServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer.Start(port);
        return "http://127.0.0.1:" + port;
    }

    protected GameTest()
    {
        Clear();
        PlayerPrefs.DeleteAll();
        EngineLoop.quitting = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        InteractiveManager.channelName = "defaultchannel";
        InteractiveManager.exchangeKeyword = string.Empty;
        InteractiveManager.isADs = new[] { false, true, true, true };
        Console.SetOut(output);
    }

    static void Clear()
    {
        foreach (var root in EngineLoop.roots.ToArray()) Object.Destroy(root);
    }

    protected static string Server(bool running) => running ? server : "http://127.0.0.1:1";
    protected static InteractiveManager Manager => InteractiveManager.Instance;
    protected static int Coins => Inventory.Currencies.Get(Inventory.CurrencyTypes.Coins);

    protected static void Start(bool withServer = true) => Host.Build(Server(withServer));

    // A new start of the game on what PlayerPrefs hold.
    protected static void Restart(bool withServer = true)
    {
        Clear();
        Start(withServer);
    }

    protected static void Play(params string[] events)
    {
        foreach (var e in events) Host.Play(e);
    }

    protected static GameObject At(string path) => EngineLoop.Find(path, true);
    protected static T Find<T>(string path) => At(path).GetComponent<T>();
    protected static string PopupMessage => Find<UnityEngine.UI.Text>("PopupWindow/Message").text;

    // What was printed since the last call.
    protected string Said()
    {
        string said = output.ToString();
        output.GetStringBuilder().Clear();
        return said;
    }
}
