/*
 * Checks the game's behaviour through the example's Scene, with frames driven by hand. Each test
 * gets a reset engine, cleared stored settings and captured console output. Most tests build a
 * scene with Start, act through swipes, clicks or pop-up messages, and assert on the stored
 * settings and the die and pop-up state. The online tests point HttpClient's default proxy at a
 * local socket to catch the game's posts, or to make them fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Web;
using GameAds;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // xUnit makes a new instance per test, so this reset runs before each one; parallel runs
        // are switched off because all this state is static.
        Engine.Reset();
        Console.SetOut(this.output);
    }

    private static Scene Start(bool online = false)
    {
        Scene scene = new Scene(online);
        scene.Run();
        return scene;
    }

    /// <summary>A swipe to the right, with no frames run after it.</summary>
    private static void Throw(Scene scene)
    {
        Input.Mouse(new UnityEngine.Vector3(100, 100, 0), true, false);
        scene.Frame();
        Input.Mouse(new UnityEngine.Vector3(300, 100, 0), false, true);
        // Stops right after the release frame, so the test can inspect the die's push before
        // further frames slow it.
        scene.Frame();
    }

    private static Scene YesOn(PopUpManager.TypeOfMessage message)
    {
        Scene scene = Start();
        scene.popUp.SetMessage(PopUpManager.TypeOfButton.yesNo, message);
        scene.Run();
        scene.Click("Yes");
        return scene;
    }

    private static string Icon(Scene scene) => scene.sound.GetComponent<Image>().sprite.name;

    [Fact]
    public void SoundIsOnAtFirstStartFollowsTheStoredSettingLaterAndSwitches()
    {
        Scene scene = Start();
        // With nothing stored, the first start stores "On" and keeps the volume up.
        Assert.Equal(("On", 1f, "SoundOn"), (PlayerPrefs.GetString("Sound"), AudioListener.volume, Icon(scene)));
        scene.Click("Sound");
        Assert.Equal(("Off", 0f, "SoundOff"), (PlayerPrefs.GetString("Sound"), AudioListener.volume, Icon(scene)));

        Engine.Reset();
        PlayerPrefs.SetInt("OneTimeSoundCheck", 1);
        // A lowercase "on" under a set OneTimeSoundCheck is expected to start muted, with the off
        // icon; one click then stores "On".
        PlayerPrefs.SetString("Sound", "on");
        scene = Start();
        Assert.Equal((0f, "SoundOff"), (AudioListener.volume, Icon(scene)));
        scene.Click("Sound");
        Assert.Equal(("On", 1f, "SoundOn"), (PlayerPrefs.GetString("Sound"), AudioListener.volume, Icon(scene)));
    }

    [Fact]
    public void BoardButtonsShowTheLockOverLockedBoardsOnly()
    {
        PlayerPrefs.SetInt("BoardUnlock2", 1);
        Scene scene = Start();
        // Board 0 is free and board 2's unlock is stored, so only board 1 shows its lock.
        Assert.Equal(new[] { false, true, false }, scene.boards.Select(b => b.lockOb.activeSelf));
    }

    [Fact]
    public void ASwipedDieAtRestAppliesItsFaceOnceAndHandsTheTurnOn()
    {
        Scene scene = Start();
        ((GameManagerOffline)scene.manager).isComputer[1] = false;
        // Player 1 was made human above, so the turn stops at 1 instead of the computers throwing
        // on.
        Throw(scene);
        Rigidbody rig = scene.dice.GetComponent<Rigidbody>();
        Assert.True(scene.dice.GetComponent<AudioSource>().isPlaying);
        // A rightward swipe gives a push along +x only, and a spin with a positive x part.
        Assert.True(rig.velocity.x > 0f && rig.velocity.z == 0f && rig.angularVelocity.x > 0f);
        Assert.False(scene.dice.CanClickable);

        scene.Run();
        Assert.False(scene.dice.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new[] { DiceHandler.dicePoint, 0, 0, 0 }, scene.manager.steps);
        Assert.Equal(1, scene.manager.turn);
        Assert.Equal("Green", scene.dice.GetComponent<Renderer>().materials[0].name);
        Assert.Equal("GreenDots", scene.dice.GetComponent<Renderer>().materials[1].name);
        Assert.Equal(scene.manager.dicePlaces[1].position, scene.dice.transform.position);
        Assert.True(scene.dice.CanClickable);
        scene.Run(2f);
        Assert.Equal(0, scene.manager.steps[1]);
    }

    [Fact]
    public void ATapOrAVerticalSwipeDoesNotThrow()
    {
        Scene scene = Start();
        scene.Swipe(100, 100, 100, 100);
        scene.Swipe(100, 100, 100, 400);
        // A tap has no length and a vertical swipe has no sideways part; neither throws, so no
        // steps are added.
        Assert.Equal(new[] { 0, 0, 0, 0 }, scene.manager.steps);
    }

    [Fact]
    public void TheFaceOnTheBoardSetsThePointsAndALeavingFaceSoundsOnlyWhileTheRollIsSilent()
    {
        Scene scene = Start();
        Assert.Equal(1, DiceHandler.dicePoint);
        // Under a 90 degree x turn, face 5's offset (0, 0, 0.5) turns to (0, -0.5, 0), so face 5
        // is on the board and face 1 leaves it.
        scene.dice.transform.eulerAngles = new UnityEngine.Vector3(90, 0, 0);
        scene.Frame();
        Assert.Equal(5, DiceHandler.dicePoint);
        Assert.True(scene.faces[0].GetComponent<AudioSource>().isPlaying);

        scene.dice.GetComponent<AudioSource>().Play();
        scene.dice.transform.eulerAngles = UnityEngine.Vector3.zero;
        scene.Frame();
        Assert.Equal(1, DiceHandler.dicePoint);
        Assert.False(scene.faces[4].GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AComputerPlayerThrowsAfterADelayUnlessTheDieWasThrownFirst()
    {
        Scene scene = Start();
        scene.Swipe(100, 100, 300, 100);
        Assert.Equal(0, scene.manager.turn);
        // Players 1 to 3 are computers, so they throw in turn and play comes back to player 0;
        // each dicePoint is at least 1, so every step count is above 0.
        Assert.True(scene.manager.steps.All(s => s > 0));

        ((GameManagerOffline)scene.manager).ApplyMoveToPlayer(2);
        float thrown = Time.time;
        while (scene.dice.CanClickable && Time.time < thrown + 1f) scene.Frame();
        // Handing the turn to computer player 1 starts its throw after a delay, which is expected
        // to fall between 0.54 and 0.6 s of game time.
        Assert.InRange(Time.time - thrown, 0.54f, 0.6f);

        scene.Run();
        ((GameManagerOffline)scene.manager).ApplyMoveToPlayer(2);
        thrown = Time.time;
        Throw(scene);
        while (Time.time < thrown + 0.7f) scene.Frame();
        Rigidbody rig = scene.dice.GetComponent<Rigidbody>();
        // The swipe came first, and 0.7 s later the die still has only a rightward push, with
        // nothing along z.
        Assert.True(rig.velocity.x > 0f && rig.velocity.z == 0f);
    }

    [Fact]
    public void ThePopUpGrowsInAndShrinksAwayWithTheClickSoundWhenSoundIsOn()
    {
        Scene scene = Start();
        scene.popUp.SetMessage(PopUpManager.TypeOfButton.ok, PopUpManager.TypeOfMessage.facebookloginSucc);
        while (Time.time < 0.3f) scene.Frame();
        // At 0.3 s the pop-up is part way through growing from zero scale.
        Assert.InRange(scene.popUp.transform.localScale.x, 0.1f, 0.99f);
        scene.Run();
        Assert.Equal(1f, scene.popUp.transform.localScale.x);
        Assert.Equal(new[] { "AWESOME", "CONGRATULATIONS!", "You just reward 250 coins for first time login", "" },
            new[] { scene.popUp.titleTxt, scene.popUp.destTTxt, scene.popUp.destMTxt, scene.popUp.destBTxt }.Select(t => t.text));
        Assert.Equal(new[] { true, false, false }, new[] { scene.popUp.okGroup, scene.popUp.yesNoGroup, scene.popUp.retryBtn.gameObject }.Select(g => g.activeSelf));
        Assert.True(scene.Click("Ok"));
        Assert.Equal(0f, scene.popUp.transform.localScale.x);
        Assert.False(scene.Click("Ok"));

        scene.Click("Sound");
        scene.popUp.SetMessage(PopUpManager.TypeOfButton.yesNo, PopUpManager.TypeOfMessage.noAdsPurchased);
        scene.Run();
        Assert.True(scene.Click("Yes"));
        Assert.Equal(1f, scene.popUp.transform.localScale.x);
        Time.timeScale = 0f;
        scene.popUp.noBtn.onClick.Invoke();
        // Time is frozen, yet the pop-up is at zero at once, so this close does not depend on game
        // time passing.
        Assert.Equal(0f, scene.popUp.transform.localScale.x);
        // Only the Ok click, made while sound was on, left a click sound object; sound was
        // switched off before Yes and No.
        Assert.Equal(1, GameObject.all.Count(g => g.name == "Click(Clone)"));
    }

    [Fact]
    public void AWatchedRewardVideoAddsCoinsAndNoReadyVideoAsksToRetry()
    {
        Scene scene = Start();
        Assert.Equal(JAllIDS.unityId, Advertisement.gameId);
        scene.popUp.SetMessage(PopUpManager.TypeOfButton.retry, PopUpManager.TypeOfMessage.pleaseWait);
        scene.Run();
        scene.Click("Retry");
        // The first Retry comes before a video is ready, so the please-wait message comes back.
        Assert.Equal("PLEASE WAIT!", scene.popUp.destTTxt.text);
        Assert.True(scene.popUp.retryBtn.gameObject.activeSelf);

        scene.Run(1f);
        scene.Click("Retry");
        Assert.Equal(250, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("You just reward some Coins", scene.popUp.destMTxt.text);
        Assert.True(scene.popUp.yesNoGroup.activeSelf);

        scene.Run(1f);
        scene.Click("Yes");
        // Yes on the coins message shows another video, adding 250 more, and the pop-up stays
        // open.
        Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1f, scene.popUp.transform.localScale.x);
    }

    [Fact]
    public void YesOnInsufficientGemsOpensTheStore()
    {
        Scene scene = YesOn(PopUpManager.TypeOfMessage.insufficentGems);
        Assert.True(scene.menu.storePanel.activeSelf);
        Assert.Equal(0f, scene.popUp.transform.localScale.x);
    }

    [Fact]
    public void YesOnAnUnlockOpensTheFacebookPageAndClosesThePanel()
    {
        Scene scene = YesOn(PopUpManager.TypeOfMessage.playerIsUnlock_Succ);
        Assert.Contains("OpenURL " + JAllIDS.facebookPage, this.output.ToString());
        Assert.Equal(0f, scene.popUp.transform.localScale.x);
    }

    /// <summary>Runs frames until a post comes, answers it and hands back its request line and body.</summary>
    private static string Receive(TcpListener server, Scene scene)
    {
        for (int i = 0; i < 2000 && !server.Pending(); i++) scene.Frame();
        Assert.True(server.Pending());
        using TcpClient client = server.AcceptTcpClient();
        StreamReader reader = new StreamReader(client.GetStream());
        string request = reader.ReadLine(), line;
        int length = 0;
        while ((line = reader.ReadLine()) != "")
        {
            // The header name is 15 characters long, and int.Parse accepts the space left before
            // the number.
            if (line.StartsWith("Content-Length:")) length = int.Parse(line.Substring(15));
        }
        char[] body = new char[length];
        reader.ReadBlock(body, 0, length);
        client.GetStream().Write("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"u8);
        return request + "\n" + new string(body);
    }

    [Fact]
    public void TheOnlineGamePostsTheDieStateWithTheEmailAgainAndAgain()
    {
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        // Points HttpClient's default proxy at the listener, so the post arrives as a proxy
        // request with the full address in its request line.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
        PlayerPrefs.SetString("Email", "player@example.com");
        Scene scene = new Scene(true);
        string[] post = Receive(server, scene).Split('\n');
        Assert.StartsWith("POST http://www.boardgames.example/mobilegames/ludolive/dicecallbackUpdatelink.php ", post[0]);
        var fields = HttpUtility.ParseQueryString(post[1]);
        Assert.Equal("player@example.com", fields["myPost"]);
        // The die's position (-3, 0, -3) is player 0's place, and its rotation is zero.
        Assert.Equal("|PositionX|-3|PositionY|0|PositionZ|-3|RotationX|0|RotationY|0|RotationZ|0", fields["callbackPost"]);
        Assert.Contains("myPost=player%40example.com", Receive(server, scene));
        server.Stop();
    }

    [Fact]
    public void AFailedPostLogsConnectionLostAndTheReportGoesOn()
    {
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        // Starting and stopping the listener gives a local port with nothing listening, so each
        // post fails.
        closed.Stop();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
        Scene scene = new Scene(true);
        // Split on "ConnectionLost" gives three parts once the message has appeared twice, which
        // shows that reporting goes on after a failure.
        for (int i = 0; i < 2000 && this.output.ToString().Split("ConnectionLost").Length < 3; i++) scene.Frame();
        Assert.Equal(3, this.output.ToString().Split("ConnectionLost").Length);
    }
}
