using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The example host: it does the engine's and the scenes' part for the game's scripts. It builds each
/// scene's objects and inspector values in code, runs frames of the engine stand-in, turns typed
/// commands into pointer, mouse and touch input, plays Bob's animation flags, and prints each scene.
/// </summary>
public class Host
{
    static readonly string[] sceneNames = { "menu", "flight", "minigame" };
    static readonly string[] animatorBools = { "Idle", "Flying", "Pre_Suck", "Sucking", "Post_Suck" };

    public MusicController music;
    public Slider slider;
    public MosquitoController mosquito;
    public FloatingJoystick stick;
    public JoyButton up, down, bite, stop;
    public BobAnim bob;
    public MiniGame game;

    public static void Main(string[] args)
    {
        if (args.Length == 1) UnityEngine.Random.InitState(int.Parse(args[0]));
        var host = new Host();
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(host.Do(line));
    }

    /// <summary>Carries out one command and gives what the scene shows after it, or a short message.</summary>
    public string Do(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            var done = w[0] == "scene" ? Load(Array.IndexOf(sceneNames, w[1]))
                : w[0] == "frames" ? Frames(int.Parse(w[1]))
                : music != null ? Menu(w)
                : mosquito != null ? Flight(w)
                : game != null && Minigame(w);
            return done ? Show() : $"can't do '{line}' here";
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            return $"can't read '{line}'";
        }
    }

    bool Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
        return true;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = position;
        obj.transform.parent = parent;
        return obj;
    }

    static BoxCollider Box(GameObject obj, float x, float y, float z, bool trigger = false)
    {
        var box = obj.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return box;
    }

    bool Load(int index)
    {
        if (index < 0) return false;
        SceneManager.LoadScene(index);
        music = null;
        mosquito = null;
        game = null;
        if (index == 0) BuildMenu();
        if (index == 1) BuildFlight();
        if (index == 2) BuildMinigame();
        return Frames(1);
    }

    void BuildMenu()
    {
        var obj = Make("Music", Vector3.zero);
        music = obj.AddComponent<MusicController>();
        music.set_volume = slider = Make("Volume", Vector3.zero).AddComponent<Slider>();
        music.onBtn = Make("MusicOn", Vector3.zero);
        music.offBtn = Make("MusicOff", Vector3.zero);
        music.offBtn.SetActive(false);
        music.source = new[] { obj.AddComponent<AudioSource>() };
    }

    JoyButton Joy(string name)
    {
        var obj = Make(name, Vector3.zero);
        obj.AddComponent<Button>();
        return obj.AddComponent<JoyButton>();
    }

    /// <summary>A room with a floor, Bob standing ahead of the insect, and sunlight above it.</summary>
    void BuildFlight()
    {
        Box(Make("Ground", new Vector3(0, -0.5f, 0)), 20, 1, 20);
        Box(Make("Sunlight", new Vector3(0, 1.5f, 0), null, "Sunlight"), 2, 1, 2, true);
        var bobObj = Make("Bob", new Vector3(0, 1, 2.1f), null, "Enemy");
        Box(bobObj, 1.8f, 1.8f, 1.8f);
        bob = bobObj.AddComponent<BobAnim>();
        Box(Make("Skin", bobObj.transform.position, bobObj.transform, "Skin"), 2, 2, 2);

        var body = Make("Mosquito", new Vector3(0, 0.16f, 0));
        var m = mosquito = body.AddComponent<MosquitoController>();
        m.MosquitoModal = body.AddComponent<Rigidbody>();
        m.MosquitoModal.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        Box(body, 0.2f, 0.1f, 0.4f);
        m.mosquitoState = body.AddComponent<MosquitoState>();
        m.mosquitoState.anim = body.AddComponent<Animator>();
        m.mosquitoState.anim.clip = new AnimationClip { name = "Pre_Suck", length = 1.5f };
        m.source = body.AddComponent<AudioSource>();
        m.LowerPart = Box(Make("LowerPart", new Vector3(0, 0.04f, 0.1f), body.transform), 0.1f, 0.1f, 0.1f).gameObject.AddComponent<PartCollision>();
        m.FrontPart = Box(Make("FrontPart", new Vector3(0, 0.16f, 0.2f), body.transform), 0.1f, 0.1f, 0.1f).gameObject.AddComponent<PartCollision>();
        m.gear = Make("Gear", Vector3.zero).AddComponent<Gear>();
        m.bobController = bobObj.AddComponent<BobController>();
        m.bobController._bobAnim = bob;

        m.joystick = (stick = Make("Joystick", Vector3.zero).AddComponent<FloatingJoystick>()).gameObject;
        m.SpeedUpbutton = (up = Joy("SpeedUp")).gameObject;
        m.SpeedDownbutton = (down = Joy("SpeedDown")).gameObject;
        m.BiteButton = bite = Joy("Bite");
        m.CooldownButton = Joy("Cooldown");
        m.StopBiteButton = stop = Joy("StopBite");
        m.Speed_boost_btn = Make("SpeedBoost", Vector3.zero);
        m.Cancel_Speed_boost_btn = Make("CancelSpeedBoost", Vector3.zero);
        m.DamagedScreen = Make("DamagedScreen", Vector3.zero).AddComponent<Animation>();
        stop.gameObject.SetActive(false);
        m.Cancel_Speed_boost_btn.SetActive(false);
        Make("Music", Vector3.zero).AddComponent<MusicController>().source = new[] { m.source };
    }

    void BuildMinigame()
    {
        var prefabs = Make("Prefabs", Vector3.zero);
        prefabs.SetActive(false);
        GameObject Cell(string name)
        {
            var cell = Make(name, Vector3.zero, prefabs.transform);
            cell.AddComponent<SpriteRenderer>();
            Box(cell, 1, 1, 1, true);
            return cell;
        }
        var red = Cell("red");
        red.AddComponent<CellBehavior>();
        var white = Cell("white");
        white.AddComponent<Rigidbody>();
        white.AddComponent<CellBehavior>();
        var shield = Cell("shield");
        shield.AddComponent<VaccineBehaviour>();

        var obj = Make("MiniGame", Vector3.zero);
        game = obj.AddComponent<MiniGame>();
        game.cam = Make("Camera", new Vector3(0, 10, 0)).AddComponent<Camera>();
        game.cam.rect = new Rect(0.09f, 0.07f, 0.5f, 0.86f);
        game.cam_view_rect_view = 0.82f;
        game.source = obj.AddComponent<AudioSource>();
        game.succesTouch = new AudioClip();
        game.redbloodcell_Prefab = red;
        game.whitebloodcell_Prefab = white;
        game.shield_Prefab = shield;
        game.CellDeadEffect = Make("CellDeadEffect", Vector3.zero, prefabs.transform, "CellParticle");
    }

    bool Menu(string[] w)
    {
        if (w[0] == "volume") slider.value = Number(w[1]);
        else if (w[0] == "music" && (w[1] == "on" || w[1] == "off"))
        {
            if (w[1] == "on") music.musicIsOn();
            else music.musicIsOff();
            music.onBtn.SetActive(w[1] == "on");
            music.offBtn.SetActive(w[1] == "off");
        }
        else return false;
        return Frames(1);
    }

    bool Flight(string[] w)
    {
        var m = mosquito;
        var buttons = new[] { up, down, bite, stop };
        var button = buttons.ElementAtOrDefault(Array.IndexOf(new[] { "up", "down", "bite", "stop" }, w.Length == 2 ? w[1] : ""));
        var pointer = new PointerEventData();
        switch (w[0])
        {
            case "stick" when stick.gameObject.activeInHierarchy:
                pointer.position = new Vector2(Number(w[1]) * stick.handleRange, Number(w[2]) * stick.handleRange);
                if (pointer.position.magnitude == 0) stick.OnPointerUp(pointer);
                else
                {
                    stick.OnPointerDown(new PointerEventData());
                    stick.OnDrag(pointer);
                }
                break;
            case "hold" when button != null && button.isActiveAndEnabled:
                button.OnPointerDown(pointer);
                break;
            case "let" when button != null && button.isActiveAndEnabled:
                button.OnPointerUp(pointer);
                break;
            case "tap" when button != null && button.isActiveAndEnabled:
                button.OnPointerDown(pointer);
                button.OnPointerUp(pointer);
                break;
            case "boost" when m.Speed_boost_btn.activeInHierarchy:
                m.onSpeedBoost();
                m.Speed_boost_btn.SetActive(!m.speed_boost);
                m.Cancel_Speed_boost_btn.SetActive(m.speed_boost);
                break;
            case "unboost" when m.Cancel_Speed_boost_btn.activeInHierarchy:
                m.onCancelSpeedBoost();
                m.Cancel_Speed_boost_btn.SetActive(false);
                m.Speed_boost_btn.SetActive(true);
                break;
            case "bob" when w[1] == "still" || w[1] == "moving":
                bob.Moving = w[1] == "moving";
                break;
            case "bob" when w[1] == "swat" || w[1] == "calm":
                bob.Damage_Player = w[1] == "swat";
                break;
            default:
                return false;
        }
        return Frames(1);
    }

    bool Minigame(string[] w)
    {
        switch (w[0])
        {
            case "click":
                Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]));
                Input.mouseDown = true;
                break;
            case "touch":
                Input.touches.Add(new Touch { position = new Vector2(Number(w[1]), Number(w[2])), phase = TouchPhase.Began });
                break;
            case "add" when w[1] == "red":
                game.addRedBloodCell(int.Parse(w[2]));
                break;
            case "add" when w[1] == "white":
                game.addWhiteBloodCell(int.Parse(w[2]));
                break;
            case "add" when w[1] == "shield":
                game.addShield(int.Parse(w[2]));
                break;
            case "stop":
                game.setStop_game(true);
                break;
            default:
                return false;
        }
        return Frames(1);
    }

    /// <summary>What the active scene shows.</summary>
    public string Show()
    {
        if (music != null)
            return $"slider {slider.value} saved volume {PlayerPrefs.GetFloat("volume")} music {PlayerPrefs.GetInt("musicOn_Off")}"
                + $" shown {(music.onBtn.activeSelf ? "on" : "off")} source volume {music.source[0].volume} mute {music.source[0].mute}";
        if (mosquito != null)
        {
            var m = mosquito;
            var angles = m.transform.eulerAngles;
            var shown = new[] { m.joystick, m.SpeedUpbutton, m.SpeedDownbutton, m.BiteButton.gameObject, m.CooldownButton.gameObject,
                m.StopBiteButton.gameObject, m.Speed_boost_btn, m.Cancel_Speed_boost_btn }.Where(g => g.activeInHierarchy).Select(g => g.name);
            return $"pos {m.transform.position} heading {angles.y:0} pitch {(angles.x > 180 ? angles.x - 360 : angles.x):0} velocity {m.MosquitoModal.velocity}"
                + $" stamina {m.staminapoint:0.0} health {m.healthpoint} acceleration {m.acceleration}"
                + $" animator [{string.Join(" ", animatorBools.Where(m.mosquitoState.anim.GetBool))}]\n"
                + $"shown [{string.Join(" ", shown)}] cooldown {Math.Max(m.bitecooldown, 0):0.00} feeding {m.getisSucking()} buzz {m.source.isPlaying}"
                + $" sunlight {m.exposed_sunlight} enemy {m.Enemy_Touched} damaged {m.DamagedScreen.isPlaying}";
        }
        if (game == null) return "no scene loaded";
        var cells = UnityEngine.Object.FindObjectsOfType<CellBehavior>().Select(c =>
        {
            var p = game.cam.WorldToScreenPoint(c.transform.position);
            return $"{c.gameObject.name} ({p.x:0}, {p.y:0}){(c.touched ? " touched" : "")}{(c is VaccineBehaviour v && v.touchable ? " touchable" : "")}";
        });
        return string.Join("; ", cells) + $"\nlinked {game.getTouched_Cell()} lines {GameObject.FindGameObjectsWithTag("Bridge").Length}"
            + $" effects {GameObject.FindGameObjectsWithTag("CellParticle").Length} sounds {game.source.oneShots}"
            + $" failed {game.getMini_Game_Failed()} complete {game.getMini_Game_Complete()} camera width {game.cam.rect.width:0.00}";
    }
}
