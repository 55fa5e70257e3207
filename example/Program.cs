// The host: builds the game's scene in code, as Unity's scene loader would, then plays host
// events read from standard input, one a line (see README.md).
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

Host.Build("http://127.0.0.1:" + (Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8080"));
// Each input line is played to its end, frames included, before the next is read; the loop stops
// at end of input or once the engine is quitting.
string line;
while (!EngineLoop.quitting && (line = Console.ReadLine()) != null) Host.Play(line);
// Flushes whatever the played events left in PlayerPrefs, since most writes above don't save on
// their own.
PlayerPrefs.Save();

public static class Host
{
    /// <summary>
    /// Top-level objects that Build activates at its end; until then they stay inactive, so
    /// components wake only after every field is set (HealthBar.Awake, for one, reads the Image
    /// added before it).
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    // The object at PATH, made inactive or under its parent when it isn't there yet.
    static GameObject Obj(string path, bool active = true)
    {
        // An object already at the path is returned as it is, and the active flag is ignored, so
        // an object meant to start hidden must be made hidden by its first Obj call.
        var found = EngineLoop.Find(path, true);
        if (found != null) return found;
        // For "HUD/Loading", slash is 3, the name is "Loading" and the parent path "HUD" is made
        // first by the recursive call below.
        int slash = path.LastIndexOf('/');
        var go = new GameObject(path.Substring(slash + 1));
        if (slash < 0)
        {
            go.SetActive(false);
            if (active) roots.Add(go);
        }
        else
        {
            // Passing false keeps the child's local transform as it is under the new parent.
            go.transform.SetParent(Obj(path.Substring(0, slash)).transform, false);
            // A child can take its own flag at once, because its root is still inactive and
            // nothing wakes yet.
            go.SetActive(active);
        }
        return go;
    }

    /// <summary>
    /// Makes the object at the path if needed, so components can be added in any order of paths.
    /// </summary>
    static T Add<T>(string path) where T : Component, new() => Obj(path).AddComponent<T>();

    static Text Label(string path, string text)
    {
        var label = Add<Text>(path);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The label goes on the same object as the Button, which is why callers take the button's own
    /// Text to reach its caption.
    /// </summary>
    static Button Button(string path, string text, Action onClick)
    {
        Label(path, text);
        var button = Add<Button>(path);
        button.onClick.AddListener(onClick);
        return button;
    }

    // A serialised field, private or not, as the Inspector sets it.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// For id "c1" and Common the shown name is "Common fish c1".
    /// </summary>
    static CharacterLoaderScriptable Character(string id, Egg.Rarity rarity)
    {
        var c = ScriptableObject.CreateInstance<CharacterLoaderScriptable>();
        c.characterId = id;
        c.displayName = rarity + " fish " + id;
        c.rarity = rarity;
        return c;
    }

    /// <summary>
    /// The click lambda reads coins, which is assigned before any click can happen.
    /// </summary>
    static CoinRewardButton CoinButton(string path, string adId, bool adCoins, Action<CoinRewardButton> onClick)
    {
        var coins = Add<CoinRewardButton>(path);
        // The caption starts empty; the button's text field gets the label Button made.
        coins.textTitle = Button(path, "", () => onClick(coins)).GetComponent<Text>();
        coins.AD_ID = adId;
        coins.isAdCoinsButtom = adCoins;
        return coins;
    }

    /// <summary>
    /// Obj runs first with the flag so the panel's starting visibility is set before Add finds the
    /// object.
    /// </summary>
    static Panel Panel(string path, PanelID id, bool active)
    {
        Obj(path, active);
        var panel = Add<Panel>(path);
        panel.id = id;
        return panel;
    }

    public static void Build(string server)
    {
        Application.version = CurrentBundleVersion.Version;
        Application.loadedLevelName = "SplashScreen";

        // The manager and the ad manager share one object.
        var manager = Add<InteractiveManager>("DontDestroy_Miririo");
        manager.server = server;
        manager.serverlocal = server + "/configproject";
        // What the game's store, exchange and sign-in screens would do with the answers.
        manager.OnBuySuccessCallback = pid => Debug.Log("[Host] bought " + pid);
        manager.OnBuyFailCallback = pid => Debug.Log("[Host] purchase of " + pid + " failed");
        manager.OnExchangeSuccessCallback = pid => Debug.Log("[Host] exchanged " + pid);
        manager.OnLoginSuccessCallback = () => Debug.Log("[Host] logged in");
        Add<AdManager>("DontDestroy_Miririo");

        Add<Player>("Game");
        Add<FishTank>("Game");
        Add<GameController>("Game");
        Add<EntityManager>("Game");
        Add<PointsPopupPool>("Game");
        // MainNav and Shop start shown; UnlockFish is made inactive and left out of roots, so it
        // stays hidden.
        Add<PanelManager>("Game").panels = new[]
        {
            Panel("MainNav", PanelID.MainNav, true), Panel("Shop", PanelID.Shop, true), Panel("UnlockFish", PanelID.UnlockFish, false)
        };
        // Two Common, two Rare and one Epic fish, so each rarity has at least one to unlock.
        Add<CharacterArtLoader>("Game").characters = new CharList
        {
            Character("c1", Egg.Rarity.Common), Character("c2", Egg.Rarity.Common), Character("r1", Egg.Rarity.Rare),
            Character("r2", Egg.Rarity.Rare), Character("e1", Egg.Rarity.Epic)
        };
        // The warning is made inactive here, before Label reuses it, so it starts hidden.
        Add<CharacterSelect>("Game").insufficientFoodWarning = Obj("Game/Food Warning", false);
        Label("Game/Food Warning", "Not enough coins for food");
        // The label sits inside the UnlockFish panel made above, so it shows only with that panel.
        Add<CharacterUnlock>("Game").characterName = Label("UnlockFish/Character Name", "");
        Label("logtext", "");

        // The Panel goes on first, so FTUEManager.Awake finds it with GetComponent.
        Add<Panel>("FTUE");
        Add<FTUEManager>("FTUE");

        var hud = Add<HUD>("HUD");
        Add<LoadingCircle>("HUD/Loading");
        // The Image must be there before HealthBar, whose Awake reads it and keeps its colour as
        // the default.
        Add<Image>("HUD/HealthBar");
        var healthBar = Add<HealthBar>("HUD/HealthBar");
        var buff = Add<BuffScript>("Buff");
        buff.healthBar = new[] { healthBar };
        hud.juniorBuffButton = Button("HUD/Btn Junior Buff", "Junior Buff", buff.ShowJuniorBuffPopups).gameObject;
        hud.seniorBuffButton = Button("HUD/Btn Senior Buff", "Senior Buff", buff.ShowSeniorBuffPopups).gameObject;
        // Made inactive before the label and script reuse it, so the countdown starts hidden.
        Obj("HUD/CountDown", false);
        Label("HUD/CountDown", "");
        hud.countDownScript = Add<CountDownScript>("HUD/CountDown");
        // The {0} placeholder takes the seconds left.
        hud.countDownScript.message = "Boost: {0} s";

        var popup = Add<PopupWindowUI>("PopupWindow");
        popup.title = Label("PopupWindow/Title", "");
        popup.message = Label("PopupWindow/Message", "");
        popup.buttonText = Button("PopupWindow/Btn Ok", "", popup.OkClicked).GetComponent<Text>();
        popup.cancelButton = Button("PopupWindow/Btn Cancel", "Cancel", popup.CancelClicked).gameObject;

        CoinButton("Btn Achivements", "CoinVideo", true, c => c.CollectAdCrab()).imgBg = Obj("Btn Achivements/Cooldown", false);
        Add<Image>("Btn Achivements/Cooldown").color = new Color(0, 0, 0, 0.5f);
        CoinButton("Leaderboard/Btn Leaderboard", "ChestVideo", false, c => c.MegaChestButtonClick());
        CoinButton("AD_MegaChest/Btn Buy", "ChestVideo", false, c => c.ADButtoClick());

        // Set writes the private serialised fields: a Common egg for 100 coins.
        var coinEgg = Add<EggCoinPurchaseButton>("Shop/Egg Coin Purchase");
        Set(coinEgg, "costText", Button("Shop/Egg Coin Purchase", "", coinEgg.BuyProduct).GetComponent<Text>());
        Set(coinEgg, "rarity", Egg.Rarity.Common);
        Set(coinEgg, "cost", 100);
        // A Rare unlock for 300 coins, with the cost shown on the button's own label.
        var egg = Add<EggPurchase>("Shop/Egg Purchase");
        Set(egg, "costText", Button("Shop/Egg Purchase", "", egg.Purchase).GetComponent<Text>());
        Set(egg, "rarityToUnlock", Egg.Rarity.Rare);
        Set(egg, "coinCost", 300);
        var sound = Add<PlayUIAudio>("Shop/Btn Sound");
        Button("Shop/Btn Sound", "Sound", () => sound.PlayClip("UI_Select"));
        Add<OnEnableAudio>("UnlockFish");
        // Back swaps the UnlockFish panel for Shop through the panel manager.
        Button("UnlockFish/Btn Back", "Back", () => PanelManager.Instance.SwitchToScreen(PanelID.UnlockFish, PanelID.Shop));
        Add<BackButton>("UnlockFish/Btn Back");

        Add<RawImage>("Splash");
        Add<SplashScreenManager>("Splash").splashes = new[] { new Texture2D(1, 1) { name = "splash 1" }, new Texture2D(1, 1) { name = "splash 2" } };
        Add<ChannelSplashsSetting>("Splash").channelSplashs = new[]
        {
            new ChannelSplashsSetting.ChannelSplashs { channelName = "default", splash = new[] { new Texture2D(1, 1) { name = "default channel splash" } } }
        };

        var rate = Add<RateGame>("RatePanel");
        rate.userMessage = Label("RatePanel/User Message", "Nice fish!");
        Button("RatePanel/Btn Rate", "Rate", rate.RateClicked);

        // The pickup is made inactive first so the spawner's prefab stays hidden.
        Obj("Spawner/Pickup", false);
        var spawner = Add<ChancePooledObjectSpawner>("Spawner");
        Set(spawner, "prefab", Obj("Spawner/Pickup"));
        Set(spawner, "spawnChance", 100f);
        Add<BackgroundKit>("Background").backgroundRect = new Rect(0, 0, 20, 10);

        // Turns the roots on in the order they were made, which is when their components wake.
        foreach (var root in roots) root.SetActive(true);
    }

    public static void Play(string line)
    {
        // Only the first space splits, so the rest keeps its own spaces.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                // "wait 0.1" ends at 0.099 past now, so five 0.02 s frames reach it; the 0.001
                // margin keeps float rounding in the summed steps from adding a sixth.
                float end = Time.time + float.Parse(rest, CultureInfo.InvariantCulture) - 0.001f;
                while (Time.time < end && !EngineLoop.quitting) EngineLoop.Frame(0.02f);
                break;
            case "key":
                // The name must match a KeyCode member.
                EngineLoop.ReleaseKey(Enum.Parse<KeyCode>(rest));
                break;
            case "click":
                Click(rest);
                break;
            case "send":
                // Path, method name and an optional argument that may itself hold spaces.
                string[] message = rest.Split(' ', 3);
                var target = EngineLoop.Find(message[0], true);
                if (target == null) Console.WriteLine("[Host] no object at " + message[0]);
                else target.SendMessage(message[1], message.Length > 2 ? message[2] : null);
                break;
            case "load":
                Application.LoadLevel(rest);
                break;
            case "screen":
                ListScreen();
                break;
            // Blank lines are skipped.
            case "":
                break;
            default:
                Console.WriteLine("[Host] unknown event: " + line);
                break;
        }
    }

    static void Click(string path)
    {
        var go = EngineLoop.Find(path, true);
        var button = go?.GetComponent<Button>();
        // Checks run in order: no button, then hidden in the hierarchy, then not interactable;
        // each reports and skips the click.
        if (button == null) Console.WriteLine("[Host] no button at " + path);
        else if (!go.activeInHierarchy) Console.WriteLine("[Host] " + path + " is not shown");
        else if (!button.interactable) Console.WriteLine("[Host] " + path + " is not interactable");
        else
        {
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                // A throwing listener is logged, and the event loop carries on with the next line.
                Debug.LogException(e);
            }
        }
    }

    static void ListScreen()
    {
        // One line for each object active in the hierarchy.
        foreach (var go in EngineLoop.AllObjects().Where(g => g.activeInHierarchy))
        {
            string shown = EngineLoop.PathOf(go);
            var text = go.GetComponent<Text>();
            // Newlines are escaped so each object stays on one output line.
            if (text) shown += " \"" + text.text?.Replace("\n", "\\n") + "\"";
            var button = go.GetComponent<Button>();
            if (button) shown += button.interactable ? " [button]" : " [button, not interactable]";
            var image = go.GetComponent<Image>();
            if (image) shown += " image " + image.color;
            var raw = go.GetComponent<RawImage>();
            if (raw) shown += " texture " + (raw.texture ? raw.texture.name : "none");
            var angles = go.transform.eulerAngles;
            // Rotation is shown only when some angle is not zero.
            if (angles.x != 0 || angles.y != 0 || angles.z != 0) shown += " rotation " + angles;
            Console.WriteLine("[Screen] " + shown);
        }
        // Then the engine's own labels, each with its text, position and colour.
        foreach (var label in EngineLoop.labels) Console.WriteLine("[Screen] label \"" + label.text + "\" at " + label.rect.position + " " + label.color);
    }
}
