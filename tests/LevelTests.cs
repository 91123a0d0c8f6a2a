// The new levels' jobs (issue 5): a level started by name runs in debug mode (no DATA), one started
// from the menu with DATA's options, truck and progress.
using System;
using System.IO;
using System.Linq;
using Xunit;
using static Host;

public class LevelTests
{
    const string Truck = "RW1_1-5(Clone)", ShowT = "show " + Truck, At = " active=True tag=Untagged position=(0, 0, 0) rotation=";
    static int Count(string o, string part) => o.Split(part).Length - 1;
    static string Objects(string o) => o.Split('\n').Last(l => l.StartsWith("objects:"));
    static string Move(string to) => "set " + Truck + ".Transform.position " + to;
    static string Rpm(int v) => "set wheelRL.WheelController.rpm " + v;
    static string W(object rpm, object motor, object brake) => FormattableString.Invariant($"rpm={rpm} motorTorque={motor} brakeTorque={brake} ");
    static string Enter(string a) => "trigger enter " + a + " truck";
    static string Wp(int n, bool on) => $"num={n} visual=visual flag=flag pointer=pointer isActive={on}";
    static string Level(string args, params string[] c) => new Host().Run(args, ["frames 1", .. c]);
    // from gameload through the menu to level 1's truck panel, where `set` may change DATA before btnGo
    static string Menu(Host h, string args, string[] set, params string[] c)
        => h.Run(args, ["frames 2", "click btnPlay", "click btnLocation0", "click btnLevelN1", .. set, "click btnGo", "frames 3", .. c]);
    static string[] Course(int frames) => ["click btnStart", Enter("wp0"), "frames " + frames,
        Enter("wp1"), Enter("wp2"), Enter("wp3"), "frames 1"];

    [Fact]
    public void DebugStartPlacesTruckAndPanels()
    {
        string o = Level("levelN1", "show", "show GameControl", ShowT, "show camMain", "show camSensor", "show txtStart",
            "show wp0", "show btnL");
        Has(o, Truck + " active=True tag=Player position=(0, 1, 0)", "START=True level=1 camScript=camMain senScript=camSensor",
            "IPW=1", "debug=True", "target=" + Truck + " distance=2", "target=" + Truck + " distance=3",
            "Complete the obstacle course as quick as you can", Wp(0, true), "inputSensitivity=5 returnSensitivity=15");
        Assert.Contains("pnlC1, btnFW, btnBW, btnL, btnR, sldIPW", Objects(o));
        Assert.DoesNotContain("pnlC2", Objects(o));

        o = Level("freeroamN1", "show", "show txtStart");
        Has(o, "text=\"Have Fun\"");
        Assert.DoesNotMatch("objTimer|Image_", Objects(o));
    }

    [Fact]
    public void MenuStartTakesTruckLevelAndOptions()
    {
        string[] set = { "set DATA.DATA.optSteerPos 2", "set DATA.DATA.optSteerRate 3", "set DATA.DATA.optSteerReturn 1",
            "click btnCarNext", "set DATA.DATA.currLevel 7", "set DATA.DATA.levelToLoad levelN7" };
        string o = Menu(new Host(), "--editor", set, ["show", "show GameControl", "show sldIPW", "show btnL", "show RW1B_1-5(Clone)", .. Course(5), "show"]);
        Has(o, "scene levelN7", "pnlC1, btnFW", "RW1B_1-5(Clone) active=True tag=Player position=(0, 1, 0)", "level=7", "debug=False",
            "sldIPW" + At, "inputSensitivity=15 returnSensitivity=5");
        Assert.Contains("pnlFinish, txtFinish, btnReplay, btnQuit", Objects(o));
    }

    [Fact]
    public void TiltHidesSteeringButtonsAndHasADeadZone()
    {
        string o = Menu(new Host(), "", ["set DATA.DATA.optControlType 1"], "show", "show sldIPW", "click btnStart",
            "tilt 0.45", "frames 1", "show wheelFL", "tilt 0.09", "frames 1", "show wheelFL", "tilt -2", "frames 1", "show wheelFL");
        Has(o, "pnlC2, btnFW, btnBW, sldIPW", "sldIPW active=True tag=Untagged position=(-64, 0, 0)", "steerAngle=15 ", "steerAngle=0 ", "steerAngle=-30 ");
    }

    [Fact]
    public void ButtonsRampIntoTorqueAndSteering()
    {
        string o = Level("levelN1", "click btnStart", "press btnFW", "press btnL", "frames 10", "show btnFW", "show btnL",
            "show wheelRR", "show wheelFL", "release btnL", "frames 1", "show GameControl");
        Has(o, "inputPos=\"FW\" inputValue=0.3 buttonPressed=True", "inputPos=\"L\" inputValue=1 buttonPressed=True",
            W(0, 13.5, 0) + "steerAngle=0", W(0, 0, 0) + "steerAngle=-27", "IFW=0.33 IBW=0 IL=0.7");
    }

    [Fact]
    public void TorqueRpmLimitAndBrakingBranches()
    {
        string o = Level("levelN1 --editor", "axis Vertical 1", "axis Horizontal 1", "frames 1", "show wheelRR", "show wheelFL",
            "click btnStart", Rpm(100), "frames 1", "show wheelRL", "show wheelRR", "show wheelFL", "show sndEngine",
            "slide sldIPW 0.25", "frames 1", "show wheelRL", Rpm(-50), "frames 1", "show wheelRL", "show halo",
            "axis Vertical -1", "frames 1", "show wheelRL", Rpm(50), "frames 1", "show wheelRL",
            "axis Vertical 0", "axis Horizontal -0.5", "frames 1", "show wheelRL", "show wheelFL");
        Assert.Equal(2, Count(o, W(0, 0, 20) + "steerAngle=0 "));
        Has(o, W(100, 34.3, 0), W(0, 50, 0), W(0, 0, 0) + "steerAngle=30",
            "volume=0.05 pitch=0.468", W(100, 0, 1), W(-50, 0, 40),
            "halo active=True", W(-50, -42.15, 0), W(50, 0, 40),
            W(50, 0, 20) + "steerAngle=0 ", W(0, 0, 20) + "steerAngle=-15 ");
    }

    [Fact]
    public void GripByGroundTagAndStoppedDrag()
    {
        string o = Level("levelN1 --editor", "frames 50", "show wheelRL", ShowT, Move("(40,1,0)"), "frames 13", "show wheelRL",
            Enter("boostPad"), "frames 13", "show wheelRL", "click btnStart", "axis Vertical 1", "frames 13", ShowT,
            Move("(40,9,0)"), "axis Horizontal 1", "frames 13", ShowT);
        string F(string fw) => "forwardFriction={forceCoefficient=" + fw + "} sideFriction={forceCoefficient=1.5}";
        Has(o, F("1"), "drag=5000", F("1.5"), F("2.5"),
            "angularVelocity=(0, 0, 0) centerOfMass=(0, -0.2, 0) mass=20 drag=0 ", "angularVelocity=(-1.2, 0, 0.4)");
    }

    [Fact]
    public void CameraCheckReverseSwingAndHud()
    {
        string o = Level("levelN1", "frames 55", "show camMain", "set wall.Transform.position (0,1,-1.5)", "frames 5", "show camMain",
            Rpm(-100), "frames 5", "show camMain", "show camSensor", "click btnStart", Enter("wp0"),
            "frames 1", "show Image_Target", "show Image_TargetH", Enter("wp1"), "frames 1", "show Image_TargetH",
            Move("(0,9,20)"), "frames 1", "show Image_TargetH");
        string C(string height, int adjust) => $"height={height} heightDamping=2 rotationDamping=3 adjust={adjust}";
        Has(o, "distance=2 " + C("0.75", 0), C("4", 0), "distance=2 " + C("4", 180), "distance=3 " + C("1", 180),
            "Image_Target" + At + "(0, 0, 315)", "Image_TargetH active=False", "Image_TargetH" + At + "(0, 0, 0)", "Image_TargetH" + At + "(0, 0, 180)");
    }

    [Fact]
    public void WaypointsCountOnlyInOrder()
    {
        string o = Level("levelN1", "click btnStart", Enter("wp1"), "show GameControl", Enter("wp0"), "show sndWP",
            "show wp0", "show wp1", Enter("wp1"), "show sndWP", "show wp2");
        Has(o, "activeWP=0", "isPlaying=False", Wp(0, false),
            Wp(1, true), "isPlaying=True", Wp(2, true));
    }

    [Fact]
    public void FinishSavesProgressAndBestTimeThenReplayNextQuit()
    {
        var h = new Host();
        string o = Menu(h, "--editor", [], [.. Course(50), "frames 10", "show GameControl", "show DATA", "show wheelRR", "show txtTime", "show txtFinish",
            "show", "click btnReplay", "frames 3", .. Course(60), "show txtFinish", "click btnReplay", "frames 3", "show", .. Course(20), "show txtFinish",
            "click btnNextLvl", "frames 3", "show", "show GameControl", "show DATA", "click btnQuit", "frames 2", "show"]);
        Has(o, "FINISH=True", "lastLvlN=[1, 0]", "motorTorque=0 brakeTorque=20 steerAngle=0", "text=\"0:01.0\"", "pnlFinish, txtFinish, btnReplay, btnNextLvl, btnQuit",
            "text=\"新阶段记录\"", "scene levelN1", "scene levelN2", "level=2", "currLevel=2", "scene menu");
        Assert.Equal(2, Count(o, "txtFinish" + At + "(0, 0, 0)\n  Text: text=\"\""));
        Assert.Contains("lvlTimeN01\t0.4", h.Prefs);
    }

    [Fact]
    public void TimerCountsOnlyInPlayAndPauseToggles()
    {
        string o = Level("levelN1", "key Escape", "frames 10", "show GameControl", "show txtTime", "click btnStart", "frames 3250", "show txtTime",
            "click btnPause", "frames 20", "show GameControl", "show pnlPause", "show sndEngine", "show txtTime", "key Escape", "frames 26",
            "show GameControl", "show pnlPause", "show sndEngine", "show txtTime");
        Has(o, "START=True", "Text: text=\"\"", "PAUSE=True", "pnlPause active=True", "isPlaying=False", "pnlPause active=False", "isPlaying=True", "text=\"1:05.5\"");
        Assert.Equal(2, Count(o, "FINISH=False PAUSE=False"));
        Assert.Equal(2, Count(o, "text=\"1:05.0\""));
    }

    [Fact]
    public void FlipInFreeRoamElseResetToLastWaypoint()
    {
        string o = Level("freeroamN1", "click btnFlip", ShowT, "click btnStart", "set " + Truck + ".Transform.eulerAngles (0,90,40)",
            "click btnFlip", "show wheelFL", "frames 24", ShowT, "frames 1", ShowT);
        Has(o, Truck + " active=True tag=Player position=(0, 1, 0)", "wheelFL active=True tag=Untagged position=(0.7, 2.5, 0.5) rotation=(0, 90, 0)",
            "position=(0, 2.5, 0) rotation=(0, 90, 0)\n  Rigidbody: velocity=(0, 0, 0)",
            "velocity=(0, -0.01, 0)");
        Assert.DoesNotContain("[AdsManager2]", o);

        o = Level("levelN1", "click btnStart", Enter("wp0"), Enter("wp1"), Move("(5,3,5)"), "click btnFlip",
            ShowT, Move("(5,3,5)"), "click btnReset", ShowT);
        Assert.Equal(2, Count(o, Truck + " active=True tag=Player position=(10, 1, 10)"));
        Assert.Equal(2, Count(o, "[AdsManager2] playFullVideoAds 0"));
    }

    [Fact]
    public void BoostPadRunsTwoSecondsOnce()
    {
        string o = Level("levelN1 --editor", "click btnStart", "axis Vertical 1", Enter("boostPad"), "frames 1", "show boostPad",
            ShowT, "show wheelRR", "frames 74", Enter("boostPad"), "frames 25", ShowT);
        Has(o, "isPlaying=True", "isBoosting=True boost=100 frBoost=1", "motorTorque=150 ", "isBoosting=False boost=0 frBoost=0");
    }

    [Fact]
    public void CargoSpawnsOnceASecondAndGoes()
    {
        const string Stay = "trigger stay loader truck";
        string o = Level("levelNa1", "click btnStart", Stay, "frames 1", Stay, "frames 49", Stay, "frames 1", "show", "collide cargo(Clone) ground1", "frames 149", "show", "frames 1", "show",
            "trigger enter cargo(Clone) deliveryZone", "frames 49", "show", "frames 1", "show", "show txtTime");
        Assert.Equal([2, 2, 1, 1, 0], o.Split('\n').Where(l => l.StartsWith("objects:")).Select(l => Count(l, "cargo(Clone)")));
        Has(o, "cargo delivered", "text=\"0:05.0\"");
    }

    [Fact]
    public void SmallBehaviours()
    {
        var h = new Host();
        string o = h.Run("levelN1", "frames 1", "show", "show meshFL", "set wheelFL.WheelController.rpm 100", "frames 5", "show meshFL",
            "show arrow", "show finishSign", "show platform", "show suspension", "show camMain", "set " + Truck + ".Transform.eulerAngles (0,0,10)",
            "set " + Truck + ".Rigidbody.velocity (0,0,6)", "frames 1", ShowT, "key n", "frames 1", "key n", "frames 1");
        Assert.DoesNotContain("instantDestroy", o);
        Has(o, "position=(-0.5, 0.8, 0.7) rotation=(0, 0, 0)", "position=(-0.5, 0.8, 0.7) rotation=(60, 0, 0)", "position=(0, 3, 10) rotation=(0, 0, 10.8)",
            "position=(0, 3, 30) rotation=(0, 5.4, 0)", "position=(-10, 1.98, 10)", "position=(5, 1, 10) rotation=(338.2, 270, 0)", "position=(0, 0.38, -2) rotation=(342.78, 0, 0)",
            "angularVelocity=(0, 0, -0.03)", "AntiRoll=50", "Screenshot saved: ss/Screenshot0.jpg", "Screenshot saved: ss/Screenshot1.jpg");
        Assert.True(File.Exists(Path.Combine(h.SaveDir, "ss", "Screenshot1.jpg")));
    }
}
