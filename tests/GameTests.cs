/*
 * Plays the whole game through Player.Run, with scripts of tap, wait, drag, hold, release, show
 * and key commands, then checks the printed transcript, the objects still found in the scene, and
 * the files left in a per-test save folder. The constructor points PERSISTENT_DATA_PATH at that
 * folder and Dispose deletes it. Play clears the static cross-scene values before each run, so one
 * test can chain several runs and each begins afresh. Parallel test runs are switched off for the
 * whole assembly because both the environment variable and those statics are shared by the
 * process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through the player's commands from IndexScene, each test with its own empty
/// save folder, and checks what the game shows or saves.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// A new GUID for each instance; xUnit builds a new instance for every test, so no two tests
    /// see each other's save files.
    /// </summary>
    readonly string m_dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Level 1 (Carrot) from the title screen to the score buttons: the lower layer full, the top
    /// one about 0.8 full, no tools.
    /// </summary>
    static readonly string[] Level1 =
    {
        "tap Canvas/Start/BtnStart", "wait 3",
        "tap Canvas/Color/Top/carrot_orange", "wait 1", "drag -200 0", "hold", "wait 3", "release",
        "tap Canvas/Color/Top/carrot_green", "wait 1", "drag -200 0", "hold", "wait 2", "release",
        "tap Canvas/Dryer", "hold", "wait 4", "release",
        "tap Canvas/Done", "wait 7",
    };

    public GameTests()
    {
        Directory.CreateDirectory(m_dir);
        // The save files that the checks read with Read, File.Exists and Acv_SaveManager are found
        // in m_dir through this variable; because it is process-wide, only one test may run at a
        // time.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", m_dir);
    }

    public void Dispose()
    {
        // The delete is recursive, so every save a test wrote goes with the folder.
        Directory.Delete(m_dir, true);
    }

    static string[] Join(params object[] parts)
    {
        // Flattens, in order, a mix of single commands and command arrays, so a test can splice in
        // Level1 or a repeated sequence: Join("a", new[] { "b", "c" }) gives a, b, c. Any element
        // that is neither a string nor a string array throws an InvalidCastException.
        return parts.SelectMany(p => p is string ? new[] { (string)p } : (string[])p).ToArray();
    }

    /// <summary>
    /// One run of the player, as a fresh start of the program; no error line may appear.
    /// </summary>
    string Play(params object[] commands)
    {
        // These statics survive from one run to the next in the same process, so an earlier run's
        // origin scene, replay name or file name would otherwise leak into this run.
        G_Communication.strFrom = null;
        G_Communication.strReplayName = null;
        G_Communication.strFileName = null;
        // The play count drives the full-screen ad rule, so it must restart at zero for
        // FullScreenAdComesFromLevelTenAfterFivePlays to count its own loads.
        Main_GameManager.playCount = 0;
        // The private static held load is cleared through reflection; a preload left over from an
        // earlier run would otherwise be the one that the Start button lets through.
        typeof(Index_UIManager).GetField("m_async", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        StringWriter output = new StringWriter();
        // The player reads one command per line.
        Player.Run(new StringReader(string.Join("\n", Join(commands))), output);
        string text = output.ToString();
        // Any "error:" in the transcript fails the test, with the whole transcript as the message.
        Assert.False(text.Contains("error:"), text);
        return text;
    }

    string Read(string file)
    {
        return File.ReadAllText(Path.Combine(m_dir, file));
    }

    void Write(string file, string text)
    {
        File.WriteAllText(Path.Combine(m_dir, file), text);
    }

    static bool On(string path)
    {
        // True when the path resolves; the tests use it to tell whether a panel, marker or effect
        // is showing.
        return GameObject.Find(path) != null;
    }

    static string Text(string path)
    {
        // Throws if the path is not found or its object has no Text.
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// Two layers, one liquid each: an orange piece filled to scaleY 1 and a green piece to 0.5,
    /// with correlations 70 and 81. CollectSceneListsProductsAndOpensThem uses it as is, and
    /// ExhibitionShowsTheSavedProduct renames it to Paw.
    /// </summary>
    const string SavedCarrot = "{\"bPass\":false,\"strName\":\"Carrot\",\"listLayer\":[{\"listLiquid\":[{\"strName\":\"carrot_orange\",\"r\":1.0,\"g\":0.5,\"b\":0.25,\"scaleY\":1.0}]},"
        + "{\"listLiquid\":[{\"strName\":\"carrot_green\",\"r\":0.25,\"g\":0.75,\"b\":0.0,\"scaleY\":0.5}]}],\"modelCorrelation\":70,\"colorCorrelation\":81}";

    #region save rules
    [Fact]
    public void SavesRoundTripThroughTheirFiles()
    {
        // In a fresh folder each loader returns null.
        Assert.Null(Acv_SaveManager.Load("Carrot.lv"));
        Assert.Null(Acv_SaveManager.LoadPlayer());
        Assert.Null(Acv_SaveManager.LoadConfig());

        Acv_Product product = new Acv_Product { bPass = true, strName = "Paw", modelCorrelation = 70, colorCorrelation = 81 };
        product.listLayer.Add(new Acv_Layer());
        product.listLayer[0].listLiquid.Add(new Acv_Liquid { strName = "paw_yellow", r = 1, g = 0.5, b = 0.25, scaleY = 0.75 });
        Acv_SaveManager.Save("Paw.lv", product);
        Acv_Product loaded = Acv_SaveManager.Load("Paw.lv");
        Assert.True(loaded.bPass);
        Assert.Equal(81, loaded.colorCorrelation);
        Assert.Equal(0.75, loaded.listLayer[0].listLiquid[0].scaleY);

        Acv_SaveManager.SavePlayer(new Acv_Player { coins = 42, strBottle = "balsam_bottle_3" });
        Assert.Equal("balsam_bottle_3", Acv_SaveManager.LoadPlayer().strBottle);
        Acv_SaveManager.SaveConfig(new Acv_Config { bSound = false, bVibration = true });
        Assert.True(Acv_SaveManager.LoadConfig().bVibration);
        Assert.False(Acv_SaveManager.LoadConfig().bSound);
    }

    [Fact]
    public void FilesAreCountedByExtensionAndUnlocksExist()
    {
        Write("Carrot.lv", "{}");
        Write("Paw.lv", "{}");
        Write("Player", "{}");
        // "Player" has no extension, so only the two .lv files count.
        Assert.Equal(2, Acv_SaveManager.GetCount("lv"));
        // The order of the returned names is not relied on, hence the sort.
        Assert.Equal(new[] { "Carrot.lv", "Paw.lv" }, Acv_SaveManager.GetFileName("lv").OrderBy(n => n));

        Assert.False(Acv_SaveManager.IsExist("balsam_bottle_4"));
        // Unlocking leaves a file named after the bottle in the save folder; the shop tests check
        // that file directly.
        Acv_SaveManager.UnlockBottle("balsam_bottle_4");
        Assert.True(Acv_SaveManager.IsExist("balsam_bottle_4"));
    }

    [Fact]
    public void LevelTableRejectsUnknownNamesAndLevelsPastTheLast()
    {
        // Reaching MainScene is what creates the LevelManager instance read below.
        Play("tap Canvas/Start/BtnStart");
        LevelManager levels = LevelManager._Inst;
        // An unknown name gives 0, while Sunflower, the last of the 60 levels, gives 60.
        Assert.Equal(0, levels.GetLevelNum("NoSuchLevel"));
        Assert.Equal(60, levels.GetLevelNum("Sunflower"));
        // An index past the last is refused, and the current index stays at 1.
        Assert.False(levels.SetLevelIndex(levels.GetLevelCount() + 1));
        Assert.Equal(1, levels.GetCurrentLevelIndex());
        Assert.Equal("关卡 1", Text("Canvas/Level"));
    }
    #endregion

    #region title screen
    [Fact]
    public void TitleScreenLoadsThePlayerAndOpensEachScene()
    {
        Write("Player", "{\"coins\":55,\"strBottle\":\"balsam_bottle_2\"}");
        // The half-second wait comes before the first show.
        string output = Play("wait 0.5", "show Canvas/Start", "tap Canvas/Start/BtnStart", "show Canvas/Level");
        // Escaped parentheses, because Assert.Matches takes a regular expression.
        Assert.Matches("Start pos=\\(0, 0, 0\\) angles=", output);
        Assert.Contains("scene: MainScene", output);
        Assert.Contains("Level text=\"关卡 1\"", output);
        Assert.Equal("55", Text("Canvas/Coin/Text"));
        // The player file written above is loaded at the title screen: the bottle and the coin
        // count both come from it.
        Assert.Equal("balsam_bottle_2", Index_UIManager._inst.m_player.strBottle);

        Assert.Contains("scene: StoreScene", Play("tap Canvas/Store/BtnStore"));
        // Opening the store from the title records "index" as the origin, and the back button
        // later follows it.
        Assert.Equal("index", G_Communication.strFrom);
        // Back from the store, the held preload of MainScene is the one that Start lets through.
        Assert.Contains("Level text=\"关卡 1\"", Play("tap Canvas/Store/BtnStore", "tap Canvas/BtnBack", "tap Canvas/Start/BtnStart", "show Canvas/Level"));
        Assert.Contains("scene: CollectScene", Play("tap Canvas/Exhibition/BtnExhibition"));
        Assert.Equal("index", G_Communication.strFrom);
        // Once the app has quit, the last show prints nothing more, so "quit" ends the transcript.
        Assert.EndsWith("quit" + Environment.NewLine, Play("tap Canvas/Exit/BtnExit", "show"));
    }

    [Fact]
    public void MainSceneWaitsForTheStartButton()
    {
        // Even after two seconds, MainScene does not load without the Start tap, and tapping the
        // store's model does not open the store.
        string output = Play("wait 2", "tap Canvas/Store/Model");
        Assert.DoesNotContain("scene: MainScene", output);
        Assert.DoesNotContain("scene: StoreScene", output);
    }
    #endregion

    #region level start
    [Fact]
    public void LevelStartsAfterTheSavedLevels()
    {
        // Six saved levels make this play level 7, one past the count of .lv files.
        for (int i = 1; i <= 6; i++) Write("saved" + i + ".lv", "{}");
        string output = Play("tap Canvas/Start/BtnStart", "show Canvas/Level", "wait 2.5", "show Containers/Mould");
        Assert.Contains("Level text=\"关卡 7\"", output);
        Assert.Contains("sound: Drop", output);
        Assert.Contains("Mould_Icecream", output);
        Assert.Equal(new[] { "icecream_pink", "icecream_pink_1" }, Names("Canvas/Color/Top"));
        Assert.Equal(new[] { "icecream_green", "icecream_orange", "icecream_yellow" }, Names("Canvas/Color/Bottom"));
        Assert.True(On("Canvas/Reference/Pos/Ref_Icecream"));
        // The wall colour is the named colour "Icecream_Back" from Comm_Color.
        Color back = new Comm_Color().GetColor("Icecream_Back");
        Assert.Equal(back, GameObject.Find("BgWall/WallBack").GetComponent<MeshRenderer>().material.color);

        // Only layer 0's colliders are on once the mould has settled.
        Transform colliders = GameObject.Find("Containers/Mould/Mould_Icecream/LiquidCollider").transform;
        Assert.All(Children(colliders.GetChild(0)), tf => Assert.True(tf.GetComponent<MeshCollider>().enabled));
        Assert.All(Children(colliders.GetChild(1)), tf => Assert.False(tf.GetComponent<MeshCollider>().enabled));
        // The reminder shows layer 0 only.
        Transform reminder = GameObject.Find("Containers/Mould/Mould_Icecream/LiquidReminder").transform;
        Assert.True(reminder.GetChild(0).gameObject.activeSelf);
        Assert.False(reminder.GetChild(1).gameObject.activeSelf);
        // The reward ad is already loaded by the time the level has begun.
        Assert.True(Pangolin._inst.isExpressRewardAdLoaded());
    }

    [Fact]
    public void FourColourButtonsFitOnTheTopRow()
    {
        for (int i = 1; i <= 5; i++) Write("saved" + i + ".lv", "{}");
        Play("tap Canvas/Start/BtnStart");
        // Level 6's four colours all fit on the top row, whereas level 7's five are split two on
        // top and three below.
        Assert.Equal(4, Names("Canvas/Color/Top").Length);
        Assert.Empty(Names("Canvas/Color/Bottom"));
    }

    [Fact]
    public void FullScreenAdComesFromLevelTenAfterFivePlays()
    {
        // Nine saved levels make the start level 10.
        for (int i = 1; i <= 9; i++) Write("saved" + i + ".lv", "{}");
        // Back from the bottle shop starts level 10 again: a counted play, with no reward ad.
        string[] again = { "wait 3", "tap Canvas/LeftBtn_Collect", "wait 1", "tap Canvas/Panel_Collect/BtnBottle", "tap Canvas/BtnBack" };
        // The Start tap plus four returns from the bottle shop make five loads of level 10.
        string output = Play("tap Canvas/Start/BtnStart", again, again, again, again, "show Canvas/Level");
        // Nothing before the fifth MainScene load may show the full-screen ad; it must come after
        // that load.
        Assert.DoesNotContain("full-screen", output.Substring(0, output.LastIndexOf("scene: MainScene")));
        Assert.Contains("ad: full-screen video", output);
        Assert.Contains("关卡 10", output);

        // A reward ad starts the count again.
        string[] pass = { "wait 3", "tap Canvas/RightBtn_Pass" };
        // Each pass plays a reward ad, which restarts the count, so four passes never bring up the
        // full-screen ad.
        Assert.DoesNotContain("full-screen", Play("tap Canvas/Start/BtnStart", pass, pass, pass, pass));
    }

    static string[] Names(string path)
    {
        // Names of the direct children, in child order.
        return Children(GameObject.Find(path).transform).Select(tf => tf.name).ToArray();
    }

    static List<Transform> Children(Transform tf)
    {
        List<Transform> list = new List<Transform>();
        // Enumerating a Transform yields its direct children only.
        foreach (Transform child in tf) list.Add(child);
        return list;
    }
    #endregion

    #region colour pick
    [Fact]
    public void PickingAColourShowsItsMarkerAndBottle()
    {
        // Two saved levels make this level 3, the Cat mould.
        Write("Carrot.lv", "{}");
        Write("Paw.lv", "{}");
        string output = Play("tap Canvas/Start/BtnStart", "wait 3",
            "tap Canvas/Color/Top/cat_brown", "wait 1", "show Containers/ColorBottle",
            "tap Canvas/Color/Top/cat_brown", "wait 1",
            "tap Canvas/Color/Top/cat_orange", "wait 1", "show Containers/ColorBottle");
        // cat_brown is a mini colour: the toothpick, rolled 90°; cat_orange takes the bottle skin.
        Assert.Contains("  cat_brown color=(1, 1, 1, 1) pos=(2, 3.5, 0) scale=(1.3, 1.3, 1.3) angles=(18, -125, 90)", output);
        Assert.Contains("  cat_orange color=(1, 1, 1, 1) pos=(2, 3.5, 0) scale=(1.3, 1.3, 1.3) angles=(18, -125, 0)", output);
        // The bottle holds only the colour picked last; the earlier cat_brown is gone from it.
        Assert.Equal(new[] { "cat_orange" }, Names("Containers/ColorBottle"));
        // Only the selected colour button shows its Choose marker.
        Assert.True(On("Canvas/Color/Top/cat_orange/Choose"));
        Assert.False(On("Canvas/Color/Top/cat_brown/Choose"));
    }
    #endregion

    #region pouring
    [Fact]
    public void PouringFillsThePiecesLayerByLayer()
    {
        string output = Play("tap Canvas/Start/BtnStart", "wait 3",
            "tap Canvas/Color/Top/carrot_orange", "wait 1", "drag -200 0", "hold", "wait 1.5",
            "show Containers/Mould/Mould_Carrot/Liquid", "show Canvas/Progress", "wait 1.5", "release",
            "tap Canvas/Color/Top/carrot_green", "wait 1", "drag -200 0", "hold", "wait 1.5",
            "show Canvas/Color", "wait 0.5", "release", "show Canvas/Dryer");
        // The Color sound and a vibration come with the pour.
        Assert.Contains("sound: Color", output);
        Assert.Contains("vibrate (x", output);
        // 0.5 s of paint at 0.8/s.
        Assert.Contains("carrot_orange color=(1, 0.42, 0.23, 1) _Value=0.42 _AlphaScale=0.5", output);
        // The bar's maximum is 2, one unit for each of Carrot's two layers.
        Assert.Contains("Progress value=0.43/2", output);
        // StepFinish sounds when the lower layer is full.
        Assert.Contains("sound: StepFinish", output);
        Assert.True(On("Containers/Firework/MiniFirework(Clone)"));
        // The dryer appears once the top layer is over half full.
        Assert.Contains("Dryer pos", output);
    }

    [Fact]
    public void MiniColoursPourAtHalfTheRate()
    {
        Write("Carrot.lv", "{}");
        Write("Paw.lv", "{}");
        // Two saved levels, so this is the Cat level again; the drag of -275 puts the bottle over
        // the cat_brown piece.
        string output = Play("tap Canvas/Start/BtnStart", "wait 3",
            "tap Canvas/Color/Top/cat_brown", "wait 1", "drag -275 0", "hold", "wait 1.5",
            "show Containers/Mould/Mould_Cat/Liquid/Layer/cat_brown");
        // After the same 1.5 s hold, a normal colour reaches about 0.42 in the pouring test and
        // this one only 0.2. The trailing space stops 0.2 from matching a longer number such as
        // 0.25.
        Assert.Contains("cat_brown color=(0.24, 0.14, 0.04, 1) _Value=0.2 ", output);
    }

    [Fact]
    public void LowerLayerAdvancesOnlyWhenFullAndTheTopWhenHalfFull()
    {
        // Half of the lower layer, released: layer 1 stays off.
        Play("tap Canvas/Start/BtnStart", "wait 3",
            "tap Canvas/Color/Top/carrot_orange", "wait 1", "drag -200 0", "hold", "wait 1.7", "release");
        // A 1.7 s hold does not fill the lower layer, so step 0 stays the current layer.
        Assert.Equal(0, Main_MouldController._inst.GetCurrentLiquidStep());
        Assert.False(On("Canvas/Dryer"));

        // The lower layer full, the top one under half: no dryer yet; over half: the dryer.
        Play("tap Canvas/Start/BtnStart", "wait 3",
            "tap Canvas/Color/Top/carrot_orange", "wait 1", "drag -200 0", "hold", "wait 3", "release",
            "tap Canvas/Color/Top/carrot_green", "wait 1", "drag -200 0", "hold", "wait 1.5", "release");
        // Step 1: the top layer is now the one being filled, but a 1.5 s hold leaves it under
        // half.
        Assert.Equal(1, Main_MouldController._inst.GetCurrentLiquidStep());
        Assert.False(On("Canvas/Dryer"));
        Play("tap Canvas/Start/BtnStart", "wait 3",
            "tap Canvas/Color/Top/carrot_orange", "wait 1", "drag -200 0", "hold", "wait 3", "release",
            "tap Canvas/Color/Top/carrot_green", "wait 1", "drag -200 0", "hold", "wait 1.7", "release");
        // The same run with 1.7 s on the top layer brings it past half, and the dryer shows.
        Assert.True(On("Canvas/Dryer"));
    }

    [Fact]
    public void GuideHandPointsAtTheFirstUnfilledPiece()
    {
        Play("tap Canvas/Start/BtnStart", "wait 3",
            "tap Canvas/Color/Top/carrot_orange", "wait 1", "hold", "wait 2.9");
        // With no drag toward the mould, the hand has not appeared after 2.9 s of idle holding.
        Assert.False(On("Canvas/Hand"));
        Play("tap Canvas/Start/BtnStart", "wait 3",
            "tap Canvas/Color/Top/carrot_orange", "wait 1", "hold", "wait 5.5");
        Assert.True(On("Canvas/Hand"));
        // The hand ends at the carrot_orange piece, (0, 0.5, 0): 50 px above the screen's centre.
        Vector2 pos = GameObject.Find("Canvas/Hand").GetComponent<RectTransform>().anchoredPosition;
        // The two positions are compared to 2 decimal places.
        Assert.Equal(0, pos.x, 2);
        Assert.Equal(50, pos.y, 2);
    }
    #endregion

    #region drying and tools
    [Fact]
    public void DryingFillsTheBarThenShowsDone()
    {
        // The first 14 commands of Level1 end at the second release: both layers poured, the dryer
        // not yet tapped.
        string[] poured = Level1.Take(14).ToArray();
        // Once the dryer is picked, tapping a colour and holding runs the dryer; no colour goes
        // into the bottle.
        string output = Play(poured, "tap Canvas/Dryer", "show Containers", "tap Canvas/Color/Top/carrot_orange",
            "hold", "wait 3", "show Canvas/DryerProgress");
        Assert.Contains("  Dryer color=", output);
        // Carriage returns are stripped so the newline check holds on every platform; the Bo click
        // must not come directly before the dryer sound.
        Assert.DoesNotContain("sound: Bo\nsound: Dryer", output.Replace("\r", ""));
        Assert.Empty(Names("Containers/ColorBottle"));
        Assert.Contains("sound: Dryer", output);
        Assert.False(On("Canvas/Done"));
        // After 3 s of holding, the bar is at 0.9 or a little more, out of 1, and Done is not yet
        // shown.
        Assert.Matches("DryerProgress value=0\\.9\\d?/1", output);
        Assert.True(GameObject.Find("Smoke").GetComponent<ParticleSystem>().emission.enabled);

        // A 3.5 s hold fills the bar; releasing stops the dryer sound and the smoke, and Done
        // shows.
        output = Play(poured, "tap Canvas/Dryer", "hold", "wait 3.5", "release", "show Canvas/Done");
        Assert.Contains("Done pos", output);
        Assert.Contains("sound stop: Dryer", output);
        Assert.False(GameObject.Find("Smoke").GetComponent<ParticleSystem>().emission.enabled);
    }

    [Fact]
    public void ToolsSnapOntoTheirSlotsThenDoneShows()
    {
        Write("Carrot.lv", "{}");
        Write("Paw.lv", "{}");
        string[] cat =
        {
            "tap Canvas/Start/BtnStart", "wait 3",
            "tap Canvas/Color/Top/cat_brown", "wait 1", "drag -275 0", "hold", "wait 4", "release",
            "tap Canvas/Color/Top/cat_orange", "wait 1", "drag -125 0", "hold", "wait 3", "release",
            "tap Canvas/Color/Top/cat_orange_1", "wait 1", "drag -200 0", "hold", "wait 2", "release",
            "tap Canvas/Dryer", "hold", "wait 3.4", "release",
        };
        // The first show is taken before the tools move in and the second one second later, then
        // three drops are made at different drag offsets.
        string output = Play(cat, "show Containers/Mould/Mould_Cat/Tools", "wait 1",
            "show Containers/Mould/Mould_Cat/Tools", "drag -100 0", "release", "drag -200 0", "release",
            "drag -150 0", "release", "show Canvas/Done");
        // The tools start at (0, 0.5, 0) and have moved by the second show.
        Assert.Contains("Tools pos=(0, 0.5, 0)\nTools pos", output.Replace("\r", ""));
        Assert.Contains("  Tool_1 color=(1, 1, 1, 1) pos=(3, 2, -0.5)", output);
        // A drop more than 1 unit off does not snap; on the slot it does, and Tool_2 comes.
        Assert.Equal(2, output.Split("sound: Attach").Length - 1);
        Assert.Contains("Done pos", output);
        // Each snapped tool sits exactly on its slot.
        Assert.Equal(new Vector3(0, 2, 0), GameObject.Find("Containers/Mould/Mould_Cat/Tools/Tool_1").transform.position);
        Assert.Equal(new Vector3(1.5f, 2, 0), GameObject.Find("Containers/Mould/Mould_Cat/Tools/Tool_2").transform.position);
    }
    #endregion

    #region score, pass and replay
    [Fact]
    public void DoneSavesTheProductAndNextPaysCoins()
    {
        Write("Player", "{\"coins\":5,\"strBottle\":\"balsam_bottle_1\"}");
        string output = Play(Level1, "show Canvas/LvBtns", "tap Canvas/LvBtns/BtnNext", "wait 3", "show Canvas/Level");
        Assert.Contains("sound: Victory", output);
        Assert.Contains("sound: Firework", output);
        Acv_Product product = Acv_SaveManager.Load("Carrot.lv");
        // A level that is played through is saved with bPass false; only the Pass button saves it
        // as passed.
        Assert.False(product.bPass);
        Assert.Equal(new[] { "carrot_orange", "carrot_green" }, product.listLayer.Select(l => l.listLiquid[0].strName));
        // The stored green channel has three decimals: 0.424, not the colour's 0.42.
        Assert.Equal(0.424, product.listLayer[0].listLiquid[0].g);
        // Both poured colours match their pieces, so the colour score is 100.
        Assert.Equal(100, product.colorCorrelation);
        // Fill 1.002 and 0.816: (1 − (0.002 + 0.184) / 2) × 100.
        Assert.Equal(90, product.modelCorrelation);
        // Praise 95: 95 / 30 × 10 = 30 coins, 90 with the ad.
        Assert.Contains("BtnNext pos=(0, 0, 0)\n    Text text=\"30\"", output.Replace("\r", ""));
        Assert.Contains("BtnAgain pos=(0, 0, 0)\n    Text text=\"90\"", output.Replace("\r", ""));
        // BtnNext pays the 30 coins.
        Assert.Contains("sound: Coins", output);
        Assert.Contains("Level text=\"关卡 2\"", output);
        // The 5 coins from the player file plus 30 make 35, both on screen and in the saved file.
        Assert.Equal("35", Text("Canvas/Coin/Text"));
        Assert.Equal(35, Acv_SaveManager.LoadPlayer().coins);
    }

    [Fact]
    public void AgainShowsTheRewardAdAndTriplesTheCoins()
    {
        // No player file, so coins start at 0; BtnAgain plays the reward ad and pays the tripled
        // 90.
        string output = Play(Level1, "tap Canvas/LvBtns/BtnAgain", "wait 3");
        Assert.Contains("ad: reward video", output);
        Assert.Equal(90, Acv_SaveManager.LoadPlayer().coins);
        // After the payout, the next level begins.
        Assert.Equal("关卡 2", Text("Canvas/Level"));
    }

    [Fact]
    public void ColourCorrelationRoundsEachChannel()
    {
        // Carrot's orange is (1, 0.42, 0.23): paint it green (0.41, 0.87, 0.11) and the lower
        // piece no longer matches; the top one does.
        Play("tap Canvas/Start/BtnStart", "wait 3",
            "tap Canvas/Color/Top/carrot_green", "wait 1", "drag -200 0", "hold", "wait 3", "release",
            "tap Canvas/Color/Top/carrot_green", "wait 1", "hold", "wait 2", "release",
            "tap Canvas/Dryer", "hold", "wait 4", "release", "tap Canvas/Done", "wait 1");
        Acv_Product product = Acv_SaveManager.Load("Carrot.lv");
        // One of the two pieces matches, so the score is 1 / 2 × 100 = 50.
        Assert.Equal(50, product.colorCorrelation);
        // The lower piece keeps the green that was poured into it.
        Assert.Equal(0.867, product.listLayer[0].listLiquid[0].g);
    }

    [Fact]
    public void PassSavesTheLevelAsPassedAndReplayPlaysItAgain()
    {
        string output = Play("tap Canvas/Start/BtnStart", "wait 3", "tap Canvas/RightBtn_Pass", "show Canvas/Level",
            "wait 3", "tap Canvas/BtnReplay", "show Canvas/Level");
        // Pass plays the reward ad before it saves the level as passed.
        Assert.Contains("ad: reward video", output);
        Assert.True(Acv_SaveManager.Load("Carrot.lv").bPass);
        // Both shows read level 2: the pass moved the game on one level, and the replay reloaded
        // that same level.
        Assert.Equal(2, output.Split("Level text=\"关卡 2\"").Length - 1);
        // Three loads in all: from Start, after the pass, and from the replay.
        Assert.Equal(3, output.Split("scene: MainScene").Length - 1);
    }

    [Fact]
    public void AfterAReplayPlayGoesOnAtTheSavedCountPlusOne()
    {
        Write("Carrot.lv", "{\"bPass\":true}");
        Write("Paw.lv", "{}");
        Write("Cat.lv", "{}");
        // The Start tap is skipped from Level1 because the collection already opened the Carrot
        // level.
        string output = Play("tap Canvas/Start/BtnStart", "wait 3", "tap Canvas/LeftBtn_Collect", "wait 1",
            "tap Canvas/Panel_Collect/Scroll View/Viewport/Content/Product_Carrot", Level1.Skip(1).ToArray(),
            "tap Canvas/LvBtns/BtnNext", "wait 3", "show Canvas/Level");
        // Three saved levels plus one make level 4 the next level, not level 2 after the replayed
        // Carrot.
        Assert.Contains("关卡 4", output.Substring(output.LastIndexOf("sound: Coins")));

        // The level after the last level is the last again.
        for (int i = 1; i <= 57; i++) Write("saved" + i + ".lv", "{}");
        // 3 + 57 = 60 saves would point at level 61; it falls back to 60.
        Assert.Contains("关卡 60", Play("tap Canvas/Start/BtnStart", "show Canvas/Level"));
    }
    #endregion

    #region panels
    [Fact]
    public void OptionsToggleAndHoldAfterARestart()
    {
        string output = Play("tap Canvas/Start/BtnStart", "tap Canvas/BtnOption", "show Canvas/Panel_Option",
            "show Canvas/Panel_Option_Mask", "tap Canvas/Panel_Option/Frame/Sound/Btn",
            "tap Canvas/Panel_Option/Frame/Vibration/Btn", "tap Canvas/Panel_Option/BtnBack",
            "show Canvas/Panel_Option", "wait 3", "tap Canvas/Color/Top/carrot_orange", "wait 1", "hold", "wait 2");
        // The panel reports its open state as bExpend.
        Assert.Contains("Panel_Option bExpend=True", output);
        Assert.Contains("Panel_Option_Mask pos", output);
        Assert.Contains("Panel_Option bExpend=False", output);
        // Closing the panel removes its mask as well.
        Assert.False(On("Canvas/Panel_Option_Mask"));
        // The config file is written when the toggles change, with both settings off.
        Assert.Equal("{\"bSound\":false,\"bVibration\":false}", Read("config"));
        // With sound and vibration off, neither the Bo click nor a vibration occurs while pouring.
        Assert.DoesNotContain("sound: Bo", output);
        Assert.DoesNotContain("vibrate", output);

        // A new run reads the config back, so the toggles start in the off state.
        output = Play("tap Canvas/Start/BtnStart", "show Canvas/Panel_Option/Frame",
            "tap Canvas/Panel_Option/Frame/Sound/Btn", "wait 3");
        // The sound button shows the off sprite and label until it is tapped.
        Assert.Contains("Btn sprite=off pos=(0, 0, 0)\n      Text text=\"关\"", output.Replace("\r", ""));
        // Turning sound back on lets the Drop sound play in this same run.
        Assert.Contains("sound: Drop", output);
        Assert.Equal("开", Text("Canvas/Panel_Option/Frame/Sound/Btn/Text"));
        Assert.Equal("{\"bSound\":true,\"bVibration\":false}", Read("config"));
    }

    [Fact]
    public void CollectionPanelListsSavedLevelsAfterTheMouldLands()
    {
        Write("Carrot.lv", "{\"bPass\":true}");
        Write("Paw.lv", "{\"bPass\":false}");
        // The first collection tap comes before the mould has landed and must do nothing; the
        // second opens the panel.
        string[] open = { "tap Canvas/Start/BtnStart", "tap Canvas/LeftBtn_Collect", "wait 3", "tap Canvas/LeftBtn_Collect", "wait 1" };
        string output = Play(open, "show Canvas/Panel_Collect", "tap Canvas/Panel_Collect/BtnClose", "wait 1",
            "show Canvas/Panel_Collect/Scroll View");
        // The tap before the mould landed did nothing: the list was built once.
        Assert.Equal(1, output.Split("Product_Carrot sprite").Length - 1);
        // A passed level is shown with gray sprites.
        Assert.Contains("Product_Carrot sprite=gray_collect1 pos=(0, 0, 0)\n          Product sprite=gray_Product_Carrot", output.Replace("\r", ""));
        Assert.Contains("Product_Paw sprite=collect1 pos=(0, 0, 0)\n          Product sprite=Product_Paw", output.Replace("\r", ""));
        // After closing, the Scroll View no longer holds any entries.
        Assert.DoesNotContain("Product_Paw", output.Substring(output.LastIndexOf("Scroll View")));

        output = Play(open, "tap Canvas/Panel_Collect/Scroll View/Viewport/Content/Product_Carrot", "show Canvas/Level");
        Assert.Contains("Level text=\"关卡 1\"", output);
        // A passed product replays its level, which makes the second MainScene load.
        Assert.Equal(2, output.Split("scene: MainScene").Length - 1);
        // An unpassed product opens in the exhibition.
        Assert.Contains("scene: ExhibitionScene", Play(open, "tap Canvas/Panel_Collect/Scroll View/Viewport/Content/Product_Paw"));
        Assert.Contains("scene: StoreScene", Play(open, "tap Canvas/Panel_Collect/BtnBottle"));
        // Opening the store from inside a level records "main" as the origin.
        Assert.Equal("main", G_Communication.strFrom);
    }

    [Fact]
    public void BottleShopPanelSelectsAndBuysBottles()
    {
        Write("Player", "{\"coins\":400,\"strBottle\":\"balsam_bottle_1\"}");
        string items = "Canvas/Panel_Store/Scroll View/Viewport/Content/";
        // A colour is picked first so the test can check that opening the shop clears it. Taps:
        // bottle 9 (too dear), 5 (bought for 300), 3 (not bought), 1 and 5 again (both just
        // selected).
        string output = Play("tap Canvas/Start/BtnStart", "wait 3", "tap Canvas/Color/Top/carrot_orange", "wait 1",
            "tap Canvas/LeftBtn_Bottle", "wait 1", "show Canvas/Reference",
            "tap " + items + "balsam_bottle_9", "show " + items + "balsam_bottle_9",
            "tap " + items + "balsam_bottle_5", "tap " + items + "balsam_bottle_3",
            "tap " + items + "balsam_bottle_1", "tap " + items + "balsam_bottle_5",
            "tap Canvas/Panel_Store/BtnBack", "wait 1", "show Canvas/Reference");
        // While the shop is open, the reference position is hidden.
        Assert.Contains("Reference pos=(0, 0, 0)\n  Pos (off)", output.Replace("\r", ""));
        // With 400 coins, bottle 9 is already marked insufficient.
        Assert.Contains("balsam_bottle_9 pos=(0, 0, 0)\n  Product sprite=balsam_bottle_9 pos=(0, 0, 0)\n  Btn sprite=insufficient", output.Replace("\r", ""));
        // 300 of 400 coins: 100 left, and the 150 item is now marked insufficient.
        Assert.Equal("100", Text("Canvas/Coin/Text"));
        Assert.Equal("100", Text("Canvas/Panel_Store/Coin/Text"));
        Assert.True(File.Exists(Path.Combine(m_dir, "balsam_bottle_5")));
        // Bottle 3 was not bought, so no file exists for it.
        Assert.False(File.Exists(Path.Combine(m_dir, "balsam_bottle_3")));
        Assert.Equal("insufficient", GameObject.Find(items + "balsam_bottle_2/Btn").GetComponent<Image>().overrideSprite.name);
        // Only the selected bottle shows its border.
        Assert.True(On(items + "balsam_bottle_5/Border"));
        Assert.False(On(items + "balsam_bottle_1/Border"));
        // The saved player has the remaining coins and the last bottle tapped.
        Assert.Equal("{\"coins\":100,\"strBottle\":\"balsam_bottle_5\"}", Read("Player"));
        // Opening the shop emptied the bottle and cleared the colour's marker.
        Assert.Empty(Names("Containers/ColorBottle"));
        Assert.False(On("Canvas/Color/Top/carrot_orange/Choose"));
        // After the shop closes, the reference position shows again.
        Assert.Contains("Reference pos=(0, 0, 0)\n  Pos pos", output.Replace("\r", ""));
    }

    [Fact]
    public void EscapeQuitsAndBothCollectionListsKnowTheirArea()
    {
        // Escape quits just as the Exit button does.
        Assert.EndsWith("quit" + Environment.NewLine, Play("tap Canvas/Start/BtnStart", "key Escape", "show"));

        Write("Carrot.lv", "{}");
        Play("tap Canvas/Start/BtnStart", "wait 3", "tap Canvas/LeftBtn_Collect", "wait 1");
        // GetArea recomputes the scroll area before it is read.
        Main_PanelCollect._inst.GetArea();
        Assert.Equal(new Vector4(-540, -4.85f, 540, 4.85f), Main_PanelCollect._inst.area);

        Play("tap Canvas/Exhibition/BtnExhibition");
        Collect_UIManager collect = GameObject.Find("Manager").GetComponent<Collect_UIManager>();
        collect.GetArea();
        Assert.Equal(new Vector4(-540, -1380, 540, 540), collect.area);
    }
    #endregion

    #region other scenes
    [Fact]
    public void StoreSceneBuysWhenCoinsSufficeAndGoesBackByWhereItCameFrom()
    {
        Write("Player", "{\"coins\":120,\"strBottle\":\"balsam_bottle_1\"}");
        string items = "Canvas/Scroll View/Viewport/Content/";
        string output = Play("tap Canvas/Store/BtnStore", "tap " + items + "balsam_bottle_3", "tap " + items + "balsam_bottle_2",
            "show Canvas/Coin", "tap Canvas/BtnBack");
        // 120 coins buy neither bottle 3 nor bottle 2, so the count stays at 120 and no file is
        // written.
        Assert.Contains("Text text=\"120\"", output);
        Assert.False(File.Exists(Path.Combine(m_dir, "balsam_bottle_2")));
        // Back from a store opened from the title leads to IndexScene.
        Assert.Contains("scene: IndexScene", output);

        Write("Player", "{\"coins\":200,\"strBottle\":\"balsam_bottle_1\"}");
        output = Play("tap Canvas/Start/BtnStart", "wait 3", "tap Canvas/LeftBtn_Collect", "wait 1",
            "tap Canvas/Panel_Collect/BtnBottle", "tap " + items + "balsam_bottle_2", "show Canvas/Coin", "tap Canvas/BtnBack");
        // 200 − 150 for bottle 2 leaves 50, and bottle 2 becomes the current one.
        Assert.Contains("Text text=\"50\"", output);
        Assert.Equal("{\"coins\":50,\"strBottle\":\"balsam_bottle_2\"}", Read("Player"));
        // Opened from a level, the store's back button reloads MainScene.
        Assert.Equal(2, output.Split("scene: MainScene").Length - 1);
        // After all these scene changes there is still exactly one sound manager.
        Assert.Single(GameObject.FindObjectsOfType<G_SoundManager>());
    }

    [Fact]
    public void CollectSceneListsProductsAndOpensThem()
    {
        Write("Player", "{\"coins\":77}");
        Write("Carrot.lv", SavedCarrot);
        Write("Paw.lv", "{\"bPass\":true}");
        string[] open = { "tap Canvas/Exhibition/BtnExhibition" };
        string output = Play(open, "show Canvas");
        Assert.Contains("Text text=\"77\"", output);
        // An unpassed saved product uses the normal sprite, a passed one the gray sprite.
        Assert.Contains("Product_Carrot sprite=collect1", output);
        Assert.Contains("Product_Paw sprite=gray_collect1", output);
        output = Play(open, "tap Canvas/Scroll View/Viewport/Content/Product_Paw", "show Canvas/Level");
        // Tapping the passed Paw replays its level, level 2.
        Assert.Contains("Level text=\"关卡 2\"", output);
        Assert.Contains("scene: ExhibitionScene", Play(open, "tap Canvas/Scroll View/Viewport/Content/Product_Carrot"));
        Assert.Contains("scene: IndexScene", Play(open, "tap Canvas/BtnBack"));
    }

    [Fact]
    public void ExhibitionShowsTheSavedProduct()
    {
        Write("Paw.lv", SavedCarrot.Replace("Carrot", "Paw").Replace("carrot_orange", "paw_yellow").Replace("carrot_green", "paw_orange"));
        string product = "MainProduct/Ref_Paw(Clone)";
        string output = Play("tap Canvas/Exhibition/BtnExhibition", "tap Canvas/Scroll View/Viewport/Content/Product_Paw",
            "show", "drag 60 0 " + product, "drag 60 0", "show " + product);
        Assert.Contains("Bg sprite=Bg4", output);
        // The model score of 70 and the colour score of 81 fill the two sliders out of 1.
        Assert.Contains("Slider value=0.7/1 pos=(0, 0, 0)\n    Text text=\"70%\"", output.Replace("\r", ""));
        Assert.Contains("Slider value=0.81/1 pos=(0, 0, 0)\n    Text text=\"81%\"", output.Replace("\r", ""));
        // The mean of 70 and 81 is 75.5, which shows as 75.
        Assert.Contains("MatchValue text=\"75%\"", output);
        Assert.Contains("paw_yellow color=(1, 0.5, 0.25, 1) pos=(0, 0.3, 0)", output);
        // The top piece keeps its saved colour and scaleY 0.5.
        Assert.Contains("paw_orange color=(0.25, 0.75, 0, 1) pos=(0, 0.9, 0) scale=(1, 0.5, 1)", output);
        Assert.Contains("Tool_1 color=(1, 1, 1, 1) pos=(0, 1.2, 0)", output);
        // The reference model is present but hidden.
        Assert.Contains("Ref_Paw(Clone) color=(1, 1, 1, 1) (hidden) pos=(0, 0, 0) scale=(0.6, 0.6, 0.6) angles=(0, -30, 0)", output);

        output = Play("tap Canvas/Exhibition/BtnExhibition", "tap Canvas/Scroll View/Viewport/Content/Product_Paw",
            "tap Canvas/BtnReplay", "show Canvas/Level");
        // The exhibition's replay plays the reward ad, then reloads the product's level.
        Assert.Contains("ad: reward video", output);
        Assert.Contains("Level text=\"关卡 2\"", output);
        // BtnNo goes back to the collection.
        Assert.Contains("scene: CollectScene", Play("tap Canvas/Exhibition/BtnExhibition",
            "tap Canvas/Scroll View/Viewport/Content/Product_Paw", "tap Canvas/BtnNo"));
    }
    #endregion
}
