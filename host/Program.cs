/*
 * Drives the game from the console. Start registers the Menu, Game and LevelComplete builders in
 * that order, which gives them build indexes 0, 1 and 2, then loads Menu and runs one frame. Run
 * turns each typed command into input flags, a reflected call, a trigger message or a push,
 * advances frames through Engine, and returns whatever was logged meanwhile. The builders fill the
 * behaviours' fields before their first frame, so Awake and Start find those fields already set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part for this game. It builds the three scenes as the editor would,
/// then runs the game's frames from typed commands.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.Write(Start());
        string line;
        // The quit flag is checked before each read, so no further line is read once the game
        // calls Application.Quit; a trimmed quit line and the end of input also stop the loop.
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.Write(Run(line));
    }

    /// <summary>A fresh engine with the scenes in build order, Menu loaded and its first frame run.</summary>
    public static string Start()
    {
        Engine.Reset();
        Engine.AddScene("Menu", BuildMenu);
        Engine.AddScene("Game", BuildGame);
        Engine.AddScene("LevelComplete", BuildLevelComplete);
        Engine.Load(0);
        Engine.Frame();
        return Engine.TakeOutput();
    }

    /// <summary>Runs one typed command and gives back what the game printed meanwhile.</summary>
    public static string Run(string command)
    {
        // Repeated spaces give no empty words; a blank line gives no words, so FirstOrDefault is
        // null and the help text is printed.
        var w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case "show":
                    Show();
                    break;
                case "click":
                    // A third word becomes the single argument and further words are ignored.
                    Click(w[1], w.Length > 2 ? w[2] : null);
                    Engine.Frame();
                    break;
                case "swipe":
                    // The invariant culture makes 1.5 parse the same on any locale. Fewer than
                    // four numbers throw, and the catch logs it. Swipe runs its own frames, so
                    // none is added here.
                    var p = w.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    Swipe(new Vector3(p[0], p[1], 0), new Vector3(p[2], p[3], 0));
                    break;
                case "key":
                    // The flag lasts one frame because Frame ends with Input.Clear; any other word
                    // runs a frame with no key.
                    Input.escape = w[1] == "Escape";
                    Engine.Frame();
                    break;
                case "wait":
                    // Sixty frames per second, rounded: wait 0.5 runs 30 frames, and wait 0.01
                    // runs one because 0.6 rounds to 1. Time.time grows by timeScale/60 per frame,
                    // so with timeScale 0 no game time passes.
                    for (int i = (int)Math.Round(double.Parse(w[1], CultureInfo.InvariantCulture) * 60); i > 0 && !Engine.quit; i--)
                        Engine.Frame();
                    break;
                case "trigger":
                    // First throws when no active object has that name, and the message is logged.
                    // The behaviour list is copied, so a handler may change the components.
                    var target = Engine.Objects.First(o => o.name == w[2] && o.activeInHierarchy);
                    foreach (var b in target.components.OfType<MonoBehaviour>().ToList())
                        Engine.Call(b, w[1] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Player.instance.player.GetComponent<Collider>());
                    Engine.Frame();
                    break;
                case "push":
                    // Each word splits at '='. A word without '=' or a repeated key throws, and
                    // text after a second '=' is dropped. No words give null data; a handler never
                    // set by OneSignal.Init throws.
                    var data = w.Length > 1 ? w.Skip(1).Select(s => s.Split('=')).ToDictionary(kv => kv[0], kv => (object)kv[1]) : null;
                    OneSignal.handler("", data, false);
                    Engine.Frame();
                    break;
                case "tester":
                    GameConfigs2015.ReportTester(w[1] == "1");
                    Engine.Frame();
                    break;
                case "ad":
                    // Runs no frame; an unknown or wrongly cased name makes Enum.Parse throw.
                    Advertisement.nextResult = Enum.Parse<ShowResult>(w[1]);
                    break;
                default:
                    Debug.Log("commands: show, click METHOD [ARG], swipe X0 Y0 X1 Y1, key Escape, wait SECONDS, trigger enter|exit NAME, push KEY=VALUE ..., tester 1|0, ad Finished|Skipped|Failed, quit");
                    break;
            }
        }
        catch (Exception e)
        {
            // Unwraps the TargetInvocationException that Click's reflected call adds, so the
            // game's own message shows.
            Debug.Log(e.GetBaseException().Message);
        }
        return Engine.TakeOutput();
    }

    /// <summary>The scene's name, then each active GameObject with a Text or an Image: its text or sprite and its scale x.</summary>
    static void Show()
    {
        Debug.Log(Engine.SceneName);
        // Creation order; an object with both parts shows its text, and an image with no sprite
        // shows an empty name.
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var text = o.GetComponent<Text>();
            var image = o.GetComponent<Image>();
            if (text != null || image != null)
                Debug.Log(o.name + ": " + (text != null ? text.text : image.sprite?.name) + " (scale " + o.transform.localScale.x + ")");
        }
    }

    /// <summary>A UI button: the first active behaviour with that public method gets the call.</summary>
    static void Click(string method, string arg)
    {
        // Searched in object creation order, then component order, so only the earlier of two
        // behaviours with that method is called.
        foreach (var b in Engine.ActiveBehaviours)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            if (m == null) continue;
            // The argument goes in as one string; a parameter mismatch throws, and Run logs it.
            m.Invoke(b, arg == null ? null : new object[] { arg });
            return;
        }
        Debug.Log("no button calls " + method);
    }

    /// <summary>A touch drag: down at the first point, held over three frames while it moves to the second, up there.</summary>
    static void Swipe(Vector3 from, Vector3 to)
    {
        // Five frames: down at the start, held at a third, two thirds and all the way, then up.
        // From (0,0) to (300,600) the held positions are (100,200), (200,400) and (300,600).
        Input.mousePosition = from;
        Input.mouseDown = Input.mouseHeld = true;
        Engine.Frame();
        for (int i = 1; i <= 3; i++)
        {
            Input.mousePosition = from + (to - from) * (i / 3f);
            // Set again each pass because Input.Clear resets it; the position is kept, so the up
            // frame is at the end point.
            Input.mouseHeld = true;
            Engine.Frame();
        }
        Input.mouseUp = true;
        Engine.Frame();
    }

    /// <summary>
    /// The parent setter keeps the world position, so a new child stays at the world origin.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, float scale = 1)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.localScale = new Vector3(scale, scale, scale);
        o.SetActive(active);
        return o;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>Missing art is a blank placeholder: a sprite with a name.</summary>
    static Image Picture(string name, GameObject parent = null, float scale = 1)
    {
        var image = Obj(name, parent, true, scale).AddComponent<Image>();
        // The name is lower-cased, so ExitPanel shows as exitpanel.
        image.sprite = new Sprite { name = name.ToLowerInvariant() };
        return image;
    }

    static Sprite[] PanelSprites() => Enumerable.Range(1, 3).Select(i => new Sprite { name = "panel" + i }).ToArray();

    /// <summary>The store panel, hidden at scale 0, with its coin text and six price texts.</summary>
    static GameObject StorePanel()
    {
        // Inactive, so its behaviours do not run and Show lists none of its labels; Menu and Game
        // each build their own.
        var panel = Obj("StorePanel", null, false, 0);
        var store = panel.AddComponent<Store>();
        store.cointext = Label("StoreCoins", panel);
        store.BuyPrices = Enumerable.Range(1, 6).Select(i => Label("Price" + i, panel)).ToArray();
        return panel;
    }

    static void BuildMenu()
    {
        var menu = Obj("Menu").AddComponent<Menu>();
        menu.title = Picture("Title").gameObject;
        menu.menuobj = Obj("MenuPanel");
        menu.exitobj = Picture("ExitPanel", null, 0).gameObject;
        menu.son = new Sprite { name = "son" };
        menu.soff = new Sprite { name = "soff" };
        menu.soundobj = Picture("SoundButton", menu.menuobj);
        menu.store = StorePanel();
        Obj("PushNotificator").AddComponent<PushNotificator>();
    }

    static void BuildGame()
    {
        var holder = Obj("GameManager");
        var game = holder.AddComponent<GameManager>();
        var player = holder.AddComponent<Player>();
        // All three components share one GameObject, so GetComponent from either behaviour finds
        // the others.
        holder.AddComponent<AudioSource>();

        game.playersholder = Obj("Players");
        // Twelve bottles at x = 0, 2, ..., 22: the first at scale 1, the rest at 0.8.
        game.players = Enumerable.Range(1, 12).Select(i =>
        {
            var bottle = Obj("Player" + i, game.playersholder, true, i == 1 ? 1 : 0.8f);
            bottle.tag = "Player";
            bottle.transform.localPosition = new Vector3(2 * (i - 1), 0, 0);
            bottle.AddComponent<Collider>();
            return bottle;
        }).ToArray();
        game.buydummy = Enumerable.Range(0, 12).Select(n => 50 * n).ToArray();
        game.buy = Picture("Buy");
        game.buytext = Label("BuyPrice", game.buy.gameObject);
        game.leftimg = Picture("LeftArrow");
        game.rightimg = Picture("RightArrow");
        game.scoretext = Label("Score", null, "0");
        game.bestscoretext = Label("Best", null);
        game.pauseobj = Obj("PausePanel", null, false);
        game.panelimage = Picture("Panel");
        game.panelimages = PanelSprites();

        player.player = game.players[0];
        player.buyprices = Enumerable.Range(1, 7).Select(n => 10 * n).ToArray();
        player.saveobj = Obj("RevivePanel", null, false);
        player.savevideo = Obj("SaveVideo", player.saveobj);
        player.saveclose1 = Obj("SaveClose", player.saveobj);
        player.notext = Label("RevivePrice", player.saveobj);
        player.storeobj = StorePanel();
        player.helpobj = new[] { Obj("Help1"), Obj("Help2") };
        player.failsound = new AudioClip { name = "fail" };
        player.bottlesound = new AudioClip { name = "bottle" };
        player.swipesound = new AudioClip { name = "swipe" };
        player.deadobj = Obj("Deadtrigger");
        // At y = -5, below the start platform at y = -1.
        player.deadobj.transform.position = new Vector3(0, -5, 0);
        player.deadobj.AddComponent<Collider>().isTrigger = true;
        player.deadobj.AddComponent<Deadtrigger>();
        player.startobj = Obj("StartPlatform");
        player.startobj.transform.position = new Vector3(0, -1, 0);
        player.firstobj = Obj("FirstPlatform");
        player.firstobj.transform.position = new Vector3(1, 2, 0);
        player.sceneobjs = new GameObject[2];
        player.objs = new[] { PlatformPrefab() };
    }

    /// <summary>A prefab is a GameObject under an inactive parent, so it never runs itself.</summary>
    static GameObject PlatformPrefab()
    {
        // The inactive Prefabs parent keeps the platform out of ActiveBehaviours; Instantiate
        // gives the copy no parent, so the copy runs.
        var platform = Obj("Platform", Obj("Prefabs", null, false));
        platform.AddComponent<AudioSource>();
        var cube = platform.AddComponent<IceCube>();
        cube.effectsound = new AudioClip { name = "effect" };
        cube.obj = Obj("obj", platform);
        cube.obj.AddComponent<Collider>().isTrigger = true;
        // Instantiate repoints this field to the copy's own obj.
        cube.obj.AddComponent<TestTrigger>().obj = cube.obj;
        cube.ice = Obj("ice", platform, false);
        cube.effect = Obj("Effect", platform);
        cube.effect.AddComponent<DestroyObject>().time = 1;
        return platform;
    }

    static void BuildLevelComplete()
    {
        // Score and Best repeat names from Game; Load removes one scene's objects before building
        // the next.
        var complete = Obj("LevelComplete").AddComponent<LevelComplete>();
        complete.videoobj = Obj("Video");
        complete.home = Obj("Home");
        complete.retry = Obj("Retry");
        complete.share = Obj("Share");
        complete.rate = Obj("Rate");
        complete.score = Label("Score", null);
        complete.bestscore = Label("Best", null);
        complete.panel = Picture("Panel");
        complete.panelimages = PanelSprites();
    }
}
