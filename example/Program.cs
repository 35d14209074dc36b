// The start: plays the Unity engine's part. It builds the scene with the game's real classes, as
// the Unity scene would, feeds the player's input lines and runs the frames.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// The index is the player number, so player 0 is Red; these names label the die's materials
    /// and the four places in the same order.
    /// </summary>
    private static readonly string[] colours = { "Red", "Green", "Yellow", "Blue" };

    // The face child that lies on the board carries the points of the face on top.
    private static readonly Vector3[] faceAt = { new Vector3(0, -1, 0), new Vector3(0, 0, -1), new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 1, 0) };

    public DiceHandler dice;
    public DicePoints[] faces;
    public Collider board;
    public GameManager manager;
    public PopUpManager popUp;
    public SoundOnOff sound;
    public BoardButtons[] boards;
    public Menu menu;
    public Button[] buttons;
    /// <summary>
    /// The face reported on the board last frame, kept so that when the face changes the old one
    /// gets its exit before the new one gets its stay.
    /// </summary>
    private DicePoints down;

    public Scene(bool online)
    {
        GameObject die = new GameObject("Dice");
        die.AddComponent<Rigidbody>();
        die.AddComponent<AudioSource>();
        this.dice = die.AddComponent<DiceHandler>();
        // One body material and one dots material per player, indexed by turn; the renderer starts
        // with player 0's pair.
        this.dice.mat = colours.Select(c => new Material { name = c }).ToArray();
        this.dice.dotsMat = colours.Select(c => new Material { name = c + "Dots" }).ToArray();
        die.AddComponent<Renderer>().materials = new[] { this.dice.mat[0], this.dice.dotsMat[0] };
        this.faces = faceAt.Select((at, i) =>
        {
            DicePoints face = Make<DicePoints>("Face" + (i + 1), die);
            // Face i + 1 sits half a unit out along faceAt[i], so at rest face 1 is lowest and the
            // points read 1.
            face.dicePoint = i + 1;
            face.transform.localPosition = at * 0.5f;
            face.gameObject.AddComponent<AudioSource>();
            face.gameObject.AddComponent<Collider>();
            return face;
        }).ToArray();
        this.board = Make<Collider>("Board");
        Transform[] places = colours.Select(c => Make<Transform>("Place" + c)).ToArray();
        // The places go round the board: Red (-3, 0, -3), Green (3, 0, -3), Yellow (3, 0, 3), Blue
        // (-3, 0, 3).
        for (int i = 0; i < 4; i++) places[i].position = new Vector3(i == 1 || i == 2 ? 3 : -3, 0, i < 2 ? -3 : 3);
        die.transform.position = places[0].position;
        if (online)
        {
            this.manager = Make<GameManagerOnline>("GameManager");
        }
        else
        {
            GameManagerOffline offline = Make<GameManagerOffline>("GameManager");
            // Only player 0 is played from input; players 1 to 3 throw by themselves.
            offline.isComputer = new[] { false, true, true, true };
            this.manager = offline;
        }
        this.manager.dicePlaces = places;

        this.popUp = Make<PopUpManager>("PopUp");
        this.popUp.transform.localScale = Vector3.zero;
        this.popUp.titleTxt = Make<Text>("Title", this.popUp.gameObject);
        this.popUp.destTTxt = Make<Text>("Top", this.popUp.gameObject);
        this.popUp.destMTxt = Make<Text>("Middle", this.popUp.gameObject);
        this.popUp.destBTxt = Make<Text>("Bottom", this.popUp.gameObject);
        this.popUp.okGroup = Make<Transform>("OkGroup", this.popUp.gameObject).gameObject;
        this.popUp.yesNoGroup = Make<Transform>("YesNoGroup", this.popUp.gameObject).gameObject;
        this.popUp.okBtn = Make<Button>("Ok", this.popUp.okGroup);
        this.popUp.yesBtn = Make<Button>("Yes", this.popUp.yesNoGroup);
        this.popUp.noBtn = Make<Button>("No", this.popUp.yesNoGroup);
        this.popUp.retryBtn = Make<Button>("Retry", this.popUp.gameObject);
        // Only Ok and No get a listener here, and both close the pop-up.
        this.popUp.okBtn.onClick.AddListener(this.popUp.OnClosePopUP);
        this.popUp.noBtn.onClick.AddListener(this.popUp.OnClosePopUP);

        Button soundButton = Make<Button>("Sound");
        soundButton.gameObject.AddComponent<Image>();
        this.sound = soundButton.gameObject.AddComponent<SoundOnOff>();
        this.sound.onTexture = new Sprite { name = "SoundOn" };
        this.sound.OffTexture = new Sprite { name = "SoundOff" };
        soundButton.onClick.AddListener(this.sound.SwitchSound);
        // Sound must stay first, because Screen skips it to list the pop-up's buttons; Click and
        // Main find buttons by name.
        this.buttons = new[] { soundButton, this.popUp.okBtn, this.popUp.yesBtn, this.popUp.noBtn, this.popUp.retryBtn };

        this.boards = Enumerable.Range(0, 3).Select(i =>
        {
            BoardButtons b = Make<BoardButtons>("Board" + i);
            b.boardNo = i;
            b.lockOb = Make<Transform>("Lock" + i, b.gameObject).gameObject;
            return b;
        }).ToArray();
        this.menu = Make<Menu>("Menu");
        this.menu.storePanel = new GameObject("Store");
        this.menu.storePanel.SetActive(false);
    }

    private static T Make<T>(string name, GameObject parent = null) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent?.transform;
        // Every GameObject already makes its own Transform, so that one is returned instead of
        // adding a second; a null parent leaves the object at the root.
        return typeof(T) == typeof(Transform) ? go.transform as T : go.AddComponent<T>();
    }

    /// <summary>One frame, about a millisecond long, with the physics engine's report of the face child on the board.</summary>
    public void Frame()
    {
        Vector3 e = this.dice.transform.eulerAngles;
        // The face whose turned offset has the lowest y is the one touching the board. At euler
        // angles (0, 0, 90), face 3's offset (-0.5, 0, 0) turns to (0, -0.5, 0), so face 3 is
        // reported. Ties go to the earlier face.
        DicePoints now = this.faces.OrderBy(f => Turned(f.transform.localPosition, e).y).First();
        if (this.down != null && this.down != now)
        {
            this.down.gameObject.SendMessage("OnTriggerExit", this.board);
        }
        this.down = now;
        // Stay is sent every frame, not only on a change, and before the engine frame runs the
        // scripts.
        now.gameObject.SendMessage("OnTriggerStay", this.board);
        Engine.Frame();
        Thread.Sleep(1);
    }

    private static Vector3 Turned(Vector3 v, Vector3 e)
    {
        // Only z and x turns are applied, because a turn about the vertical axis never changes y
        // and so cannot change which face is lowest.
        for (int i = 0; i < Quarters(e.z); i++) v = new Vector3(-v.y, v.x, v.z);
        for (int i = 0; i < Quarters(e.x); i++) v = new Vector3(v.x, -v.z, v.y);
        return v;
    }

    /// <summary>
    /// Rounds to the nearest quarter turn and wraps into 0 to 3, also for negative angles: -90
    /// gives -1, then (-1 + 4) % 4 = 3; 450 gives 5 % 4 = 1.
    /// </summary>
    private static int Quarters(float angle) => ((int)Math.Round(angle / 90f) % 4 + 4) % 4;

    /// <summary>The game waits for the person: the die open for the person's throw, the pop-up still.</summary>
    public bool Waiting()
    {
        iTween tween = this.popUp.GetComponent<iTween>();
        bool computer = this.manager is GameManagerOffline offline && offline.isComputer[offline.turn];
        // A computer's turn or a pop-up that is still scaling counts as busy, so Run keeps running
        // frames through both.
        return this.dice.CanClickable && !computer && !(tween != null && tween.isRunning);
    }

    /// <summary>Runs frames for that much game time, then until the game waits, at most 30 s more.</summary>
    public void Run(float seconds = 0f)
    {
        float end = Time.time + seconds;
        // The do-while runs at least one frame, so Run() with no seconds still lets Awake, Start
        // and pending input act.
        do this.Frame(); while (Time.time < end);
        // The 30 s cap ends the loop when the game never reaches a waiting state.
        end = Time.time + 30f;
        while (!this.Waiting() && Time.time < end) this.Frame();
    }

    public void Swipe(float x1, float y1, float x2, float y2)
    {
        // The press is seen in one frame and the release in the first frame of Run, so the swipe's
        // length and direction come from the two points.
        Input.Mouse(new Vector3(x1, y1, 0), true, false);
        this.Frame();
        Input.Mouse(new Vector3(x2, y2, 0), false, true);
        this.Run();
    }

    public bool Click(string name)
    {
        Button b = this.buttons.First(x => x.name == name);
        // A pop-up button counts as hidden while its root, the pop-up, is scaled to zero, even if
        // its group is active; the frames run either way.
        bool shown = b.gameObject.activeInHierarchy && b.transform.root.localScale.x > 0f;
        if (shown) b.onClick.Invoke();
        this.Run();
        return shown;
    }

    public string Screen()
    {
        Material[] m = this.dice.GetComponent<Renderer>().materials;
        string popup = this.popUp.transform.localScale.x == 0f ? "hidden" : string.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\" [{4}]",
            this.popUp.titleTxt.text, this.popUp.destTTxt.text, this.popUp.destMTxt.text, this.popUp.destBTxt.text,
            string.Join(" ", this.buttons.Skip(1).Where(b => b.gameObject.activeInHierarchy).Select(b => b.name)));
        return $"die: {m[0].name} at {this.dice.transform.position}, takes a throw: {this.dice.CanClickable}, points {DiceHandler.dicePoint}\n"
            + $"steps: {string.Join(" ", this.manager.steps)}, turn: player {this.manager.turn}\n"
            + $"pop-up: {popup}\n"
            + $"sound: {PlayerPrefs.GetString("Sound")}, volume {AudioListener.volume}, icon {this.sound.GetComponent<Image>().sprite.name}\n"
            + $"locked boards: {string.Join(" ", this.boards.Where(b => b.lockOb.activeSelf).Select(b => b.boardNo))}\n"
            + $"coins: {PlayerPrefs.GetInt("Coins")}, store: {(this.menu.storePanel.activeSelf ? "open" : "closed")}, click sounds: {GameObject.all.Count(g => g.name == "Click(Clone)")}";
    }
}

public static class Program
{
    private const string Usage = "lines: swipe X1 Y1 X2 Y2 | click Sound|Ok|Yes|No|Retry | popup ok|yesNo|retry MESSAGE | wait SECONDS";

    public static void Main(string[] args)
    {
        // Online play needs both "online" and an e-mail; any other arguments start the offline
        // game.
        bool online = args.Length > 1 && args[0] == "online";
        if (online)
        {
            // Stored before the scene is built, so the online game reads this e-mail when it
            // starts.
            PlayerPrefs.SetString("Email", args[1]);
        }
        Scene scene = new Scene(online);
        scene.Run();
        Console.WriteLine(scene.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A word that is not a number becomes NaN, so a swipe with any bad number falls
            // through to the usage line.
            float[] n = w.Skip(1).Select(s => float.TryParse(s, out float f) ? f : float.NaN).ToArray();
            if (w.Length == 5 && w[0] == "swipe" && !n.Any(float.IsNaN))
            {
                scene.Swipe(n[0], n[1], n[2], n[3]);
            }
            else if (w.Length == 2 && w[0] == "click" && scene.buttons.Any(b => b.name == w[1]))
            {
                if (!scene.Click(w[1])) Console.WriteLine(w[1] + " is not shown");
            }
            else if (w.Length == 3 && w[0] == "popup" && Enum.TryParse(w[1], out PopUpManager.TypeOfButton b) && Enum.TryParse(w[2], out PopUpManager.TypeOfMessage m))
            {
                // Enum.TryParse also accepts numbers, so "popup 0 0" reaches here as well.
                scene.popUp.SetMessage(b, m);
                scene.Run();
            }
            else if (w.Length == 2 && w[0] == "wait" && n[0] >= 0f)
            {
                // n[0] >= 0 is false for NaN, so "wait x" gets the usage line; a negative wait is
                // refused the same way.
                scene.Run(n[0]);
            }
            else
            {
                Console.WriteLine(Usage);
                continue;
            }
            Console.WriteLine(scene.Screen());
        }
    }
}
