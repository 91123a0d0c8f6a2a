/*
 * Drives the game through a scripted Host and checks its printed output. Each test builds a
 * command list of menu clicks, frame steps, axis, touch and tilt input, triggers, field sets and
 * show or gui dumps. Stage prepends the menu route to a stage button and fails on any printed
 * exception. Playing also starts a run, and Saved writes a playerprefs.txt first so the host
 * starts with stored progress or options. InOrder then matches expected fragments in sequence, so
 * each later dump must be printed after the earlier ones.
 */
using System.IO;
using System.Linq;
using Xunit;

public class StageTests
{
    // Opens a stage from the menu, then types the commands.
    static string Stage(Host host, string button, params string[] commands)
    {
        // Only "btnFree1" is reached through btnFreeRoam; every other button goes through
        // btnClassic. The menu route always runs before the caller's commands.
        string o = host.Run("", new[] { "frames 2", "click btnPlay", button == "btnFree1" ? "click btnFreeRoam" : "click btnClassic", "click " + button, "frames 3" }.Concat(commands).ToArray());
        // Any printed "Exception" fails the test here, before the test's own checks run.
        Assert.DoesNotContain("Exception", o);
        return o;
    }
    /// <summary>
    /// Playing always uses a fresh Host on btnLevel1 and presses playBtn with one frame, so the
    /// caller's commands start in a running game.
    /// </summary>
    static string Playing(params string[] commands) => Stage(new Host(), "btnLevel1", new[] { "click playBtn", "frames 1" }.Concat(commands).ToArray());
    static Host Saved(string prefs)
    {
        var host = new Host();
        // CreateDirectory returns the directory whether or not it already exists. The prefs text
        // uses one tab-separated key and value per line, as the tests pass it.
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(host.SaveDir).FullName, "playerprefs.txt"), prefs);
        return host;
    }
    // Each part is printed after the one before.
    static void InOrder(string output, params string[] parts)
    {
        // at marks the end of the last match, so each part is searched for only after the one
        // before it.
        int at = 0;
        // A found part sets at to index plus length, which is at least p.Length. A missing part
        // gives -1 + p.Length, which fails. For example, output "ab" with parts "a" and "b" moves
        // at to 1, then to 2.
        foreach (var p in parts)
            Assert.True((at = output.IndexOf(p, at) + p.Length) >= p.Length, "missing: " + p);
    }

    [Fact]
    public void StartDialogThenPlayStartsTheCar()
    {
        string o = Stage(new Host(), "btnLevel1", "gui", "show GENERAL", "show car", "click playBtn", "frames 2", "show car", "gui");
        InOrder(o, "Button resetBtn\nBox timeBoard\nLabel 0:00.0\nBox 尽快完成越野课程\nButton playBtn\nButton closeBtn",
            "rpCount=2", "isPlaying=True", "isPlaying=False", "isPlaying=True", "Label 0:00.0\nLabel 0");
        // Closing the start dialog instead of playing returns to the menu scene.
        Assert.Contains("scene menu", Stage(new Host(), "btnLevel1", "click closeBtn", "frames 3", "show"));
    }

    [Fact]
    public void TimerRunsInPlayOnly()
    {
        // gameTime stays 0 through five frames before play and advances only after playBtn.
        // Setting it to 75 must print 1:15.0, which is one minute and 15.0 seconds.
        string o = Stage(new Host(), "btnLevel1", "frames 5", "show GENERAL", "click playBtn", "frames 51", "show GENERAL", "gui",
            "set GENERAL.MainControl.gameTime 75", "frames 1", "gui");
        InOrder(o, "gameTime=0 ", "gameTime=0.96 ", "Label 0:01.0", "Label 1:15.0");
    }

    [Fact]
    public void AxesDriveBrakeAndSteer()
    {
        // With Gas 1 the front wheel gets motorTorque 30, and a wheel rpm of 600 drops it to 0.
        // Brake at rpm 0 gives -30, while Brake at rpm 100 gives brakeTorque 50 and turns the
        // lights on. Horizontal 1 for three frames reaches steerAngle 6, and one released frame
        // brings it to 4.
        string o = Playing("axis Gas 1", "frames 1", "show wfl", "set wrl.WheelCollider.rpm 600", "frames 1", "show wfl",
            "axis Gas 0", "axis Brake 1", "set wrl.WheelCollider.rpm 0", "frames 1", "show wfl",
            "set wrl.WheelCollider.rpm 100", "frames 1", "show wfl", "show car", "show haloL", "show taillights",
            "axis Brake 0", "axis Horizontal 1", "frames 3", "show wfl", "show wfr", "axis Horizontal 0", "frames 1", "show wfl");
        // The "wfr" fragment ties the second steerAngle=6 to the right front wheel's dump.
        InOrder(o, "motorTorque=30 brakeTorque=0 ", "motorTorque=0 brakeTorque=0 ", "motorTorque=-30 brakeTorque=0 ",
            "brakeTorque=50 ", "brakesOn=True", "volume=0.3 pitch=0.713", "haloL active=True", "material=matOn",
            "steerAngle=6 ", "wfr", "steerAngle=6 ", "steerAngle=4 ");
    }

    [Fact]
    public void TyresSoundAndCameraFollowSpeed()
    {
        // Speed 8 prints the higher tyre stiffness, and speed 5 on ice prints the lower values.
        // Negative wheel rpm moves the camera in front with a 180 rotation, and zero rpm moves it
        // back behind. The last expected fragment is sound volume 0 at pitch 0.6.
        string o = Playing("set car.Rigidbody.velocity (8,0,0)", "frames 1", "show wfl", "set car.Rigidbody.velocity (5,0,0)",
            "set car.Car.onIce true", "frames 1", "show wfl", "set wrl.WheelCollider.rpm -200", "frames 60", "show Main Camera",
            "show car", "show haloL", "set wrl.WheelCollider.rpm 0", "frames 60", "show Main Camera", "show car");
        InOrder(o, "{stiffness=0.24} sidewaysFriction={stiffness=0.16}",
            "{stiffness=0.046} sidewaysFriction={stiffness=0.03}", "position=(-0, 0.6, 1) rotation=(16.7, 180, 0)",
            "volume=0.3", "haloL active=False", "0.6, -1) rotation=(16.7, 0", "volume=0 pitch=0.6");
    }

    [Fact]
    public void TiltSteersAndHidesSideArrows()
    {
        // optControlType 1 selects tilt steering; GUIup moves to x 1104 and GUIleft is disabled.
        // Tilt 0.3 steers 9.6 and tilt 0.6 steers 19.2, both 32 times the tilt. Tilt 1 is held at
        // 21. Tilt 0.05 together with a touch gives 0 and leaves TL false.
        var host = Saved("optSteerRate\t2\noptControlType\t1\noptSteerPos\t2\n");
        string o = Stage(host, "btnLevel1", "click playBtn", "frames 1", "show GUIup", "show GUIleft", "tilt 0.3", "frames 1", "show wfl", "show wfr",
            "tilt 0.6", "frames 1", "show wfr", "tilt 1", "frames 1", "show wfl", "show wfr", "tilt 0.05", "touch 50 50", "frames 1", "show wfl", "show car");
        InOrder(o, "(x:1104, y:192,", "(x:16, y:16, width:160, height:160) enabled=False",
            "steerAngle=9.6 ", "steerAngle=9.6 ", "steerAngle=19.2 ", "steerAngle=21 ", "steerAngle=21 ", "steerAngle=0 ", "TL=False");
    }

    [Fact]
    public void TouchOnArrowSetsFlag()
    {
        // A touch at (100,250) sets FW and drives motorTorque 30, and a touch at (1150,50) sets
        // TR. untouch clears every flag.
        string o = Playing("show GUIup", "show GUIright", "touch 100 250", "frames 1", "show car", "show wfl",
            "touch 1150 50", "frames 1", "show car", "untouch", "frames 1", "show car");
        InOrder(o, "(x:16, y:192,", "(x:1104, y:16,",
            "FW=True BW=False TL=False TR=False", "motorTorque=30", "FW=False BW=False TL=False TR=True", "FW=False BW=False TL=False TR=False");
    }

    [Fact]
    public void BothArrowsOfAPairCancel()
    {
        // Several touches at once are given in one command. Opposite arrows of a pair cancel, so
        // only the unpaired direction stays set: TR in the first case and BW in the second.
        string o = Playing("touch 100 250 100 100 1150 50", "frames 1", "show car", "touch 1000 50 1150 50 100 100", "frames 1", "show car");
        InOrder(o, "FW=False BW=False TL=False TR=True", "FW=False BW=True TL=False TR=False");
    }

    [Fact]
    public void EscapePauses()
    {
        // Escape shows the pause box, freezes gameTime at 0.192 and stops the car. playBtn
        // resumes, and Escape followed by closeBtn leaves to the menu.
        string o = Playing("click playBtn", "frames 10", "key Escape", "frames 5", "gui", "show GENERAL", "show car", "click playBtn", "frames 1", "show car",
            "key Escape", "frames 1", "click closeBtn", "frames 3", "show");
        InOrder(o, "Box 游戏暂停", "gameTime=0.192 ", "isPlaying=False", "isPlaying=True", "scene menu");
    }

    [Fact]
    public void FinishStoresProgressAndOpensNext()
    {
        // Saved progress is level 2, so finishing level 3 raises lastLvl to 3 and stores 0.19
        // under both lvlTime3 and timeL3. nextBtn loads level4, which this host can then also open
        // from the menu.
        var host = Saved("lastLvl\t2\n");
        string o = Stage(host, "btnLevel3", "click playBtn", "frames 11", "trigger enter Finish car", "frames 1", "gui", "show wfl", "click nextBtn", "frames 3", "show");
        InOrder(o, "Box New stage record\nButton replayBtn\nButton nextBtn\nButton closeBtn", "motorTorque=0 ", "scene level4");
        InOrder(host.Prefs, "lastLvl\t3", "lvlTime3\t0.19", "timeL3\t0.19");
        Assert.Contains("scene level4", Stage(host, "btnLevel4", "show"));
    }

    [Fact]
    public void RecordsKeepTheBestTimes()
    {
        // The stored times 100 and 60 are both beaten by 50, so 50 is saved. A replay finishing in
        // 70 gets the plain completion box and keeps 50. lastLvl stays 5 because it is already
        // past stage 3.
        var host = Saved("lastLvl\t5\nlvlTime3\t100\ntimeL3\t60\n");
        string o = Stage(host, "btnLevel3", "click playBtn", "frames 1", "set GENERAL.MainControl.gameTime 50", "trigger enter Finish car", "frames 1", "gui",
            "click replayBtn", "frames 3", "show", "click playBtn", "frames 1", "set GENERAL.MainControl.gameTime 70", "trigger enter Finish car", "frames 1", "gui");
        InOrder(o, "Box New stage record", "scene level3", "Box Stage complete, good job");
        InOrder(host.Prefs, "lastLvl\t5", "lvlTime3\t50", "timeL3\t50");
    }

    [Fact]
    public void OnlyTheBallFinishesTheSoccerStage()
    {
        // On stage 15 the car entering Finish leaves the timer running. Only the ball ends the
        // stage, and its finish box has no nextBtn.
        string o = Stage(Saved("lastLvl\t14\n"), "btnLevel15", "gui", "click playBtn", "frames 1", "trigger enter Finish car", "frames 1", "gui",
            "trigger enter Finish ball", "frames 1", "gui");
        InOrder(o, "Box 把球推过障碍球场完成比赛", "Label 0:00.0\nLabel 0\n", "Box New stage record\nButton replayBtn\nButton closeBtn");
    }

    [Fact]
    public void FailWrecksTheCarAndReplayReloads()
    {
        // A FAIL trigger spawns one explosion clone and shows the crash box. It hides the shadow
        // and taillights, sets brakeTorque 90 and lowers the camera height to 0.7. replayBtn then
        // reloads level1.
        string o = Playing("trigger enter car FAIL", "frames 10", "show", "gui", "show body", "show cshadow", "show taillights", "show car",
            "show wfl", "show Main Camera", "click replayBtn", "frames 3", "show");
        InOrder(o, "explosion(Clone)", "Box 你被撞毁了\nButton replayBtn\nButton closeBtn", "body active=True", "enabled=False", "cshadow active=False",
            "taillights active=False", "isCrashed=True", "brakeTorque=90", "height=0.7", "scene level1", "body, cshadow, taillights");
    }

    [Fact]
    public void FreeRoamCrashReplaysFreeRoam()
    {
        // Free roam shows its own start box with no timeBoard, and its replay reloads freeroam1.
        string o = Stage(new Host(), "btnFree1", "gui", "click playBtn", "frames 1", "collide car FAIL", "frames 1", "gui", "click replayBtn", "frames 3", "show");
        InOrder(o, "Button resetBtn\nBox 玩得开心", "Box 你被撞毁了", "scene freeroam1");
        Assert.DoesNotContain("timeBoard", o);
    }

    [Fact]
    public void CrashHappensOnceAndSilences()
    {
        // Splitting into exactly two parts means "explosion(Clone)" was printed once, although two
        // FAIL contacts occurred.
        string o = Playing("trigger enter car FAIL", "collide car FAIL", "trigger enter car puSpeed", "click resetBtn", "frames 1", "show", "show snd1", "show snd2", "show car");
        Assert.Equal(2, o.Split("explosion(Clone)").Length);
        // After the crash both sounds are stopped, the later puSpeed still gives extraSpeed 0.5,
        // and resetBtn prints no ads call.
        InOrder(o, "snd1", "isPlaying=False", "snd2", "isPlaying=False", "extraSpeed=0.5");
        Assert.DoesNotContain("[AdsManager2]", o);
    }

    [Fact]
    public void PickupsWorkOnceEach()
    {
        // puBoost raises torque to 45 and maxSpeed to 25 and plays the pickup clip. A FAILR
        // collision plays the thump clip. Gas then gives motorTorque 46, the boosted 45 plus
        // extraTorque 1.
        string o = Playing("trigger enter car puBoost", "frames 1", "show car", "show snd1", "trigger enter car puSpeed", "trigger enter car puTorque",
            "trigger enter car pdBoost", "collide car FAILR", "frames 1", "show", "show car", "show snd2", "axis Gas 1", "frames 1", "show wfl");
        InOrder(o, "torque=45 maxSpeed=25", "clip=pickup", "isPlaying=True", "GUIbrake, pdBoost, FAIL",
            "extraSpeed=0.5 extraTorque=1", "clip=thump", "isPlaying=True", "motorTorque=46");
    }

    [Fact]
    public void BoostLastsTwoSecondsAfterTheOneRunning()
    {
        // 130 frames after puBoost the car is back to 30/20. Two pdBoost triggers keep the boost
        // through the first 130 frames, and it ends by the next 130. With torque 300 on ice the
        // boost gives 450, the same 1.5 factor as 30 to 45.
        string o = Playing("trigger enter car puBoost", "frames 130", "show car", "trigger enter car pdBoost", "trigger enter car pdBoost",
            "frames 130", "show car", "frames 130", "show car", "set car.Car.onIce true", "set car.Car.torque 300", "trigger enter car pdBoost",
            "frames 1", "show car", "frames 130", "show car");
        InOrder(o, "torque=30 maxSpeed=20", "torque=45 maxSpeed=25", "torque=30 maxSpeed=20", "torque=450 maxSpeed=25", "torque=300 maxSpeed=20");
    }

    [Fact]
    public void ResetPointsAndResets()
    {
        // Passing resetPoint2 and then resetPoint1 counts two points, and FAILR, the reset button
        // and resetBtn each return the car to (0, 0.5, 40). The camCheck trigger set before
        // resetBtn is cleared back to targetHeight 0.3 and targetDistance 1.
        string o = Stage(new Host(), "btnLevel1", "click resetBtn", "frames 1", "click playBtn", "frames 1",
            "trigger enter car resetPoint2", "trigger enter car resetPoint1", "set car.Transform.localPosition (3,0,9)", "trigger enter car FAILR", "show car",
            "set car.Transform.localPosition (3,0,9)", "button reset on", "frames 1", "button reset off", "show car",
            "set car.Transform.localPosition (3,0,9)", "trigger enter camCheck puBoost", "click resetBtn", "frames 1", "show car", "show camCheck");
        InOrder(o, "position=(0, 0.5, 40)", "resetCnt=2", "position=(0, 0.5, 40)", "[AdsManager2] playFullVideoAds 1", "position=(0, 0.5, 40)",
            "targetHeight=0.3 targetDistance=1");
        // Across all of these resets only one line starts with "[AdsManager2]".
        Assert.Single(o.Split('\n'), l => l.StartsWith("[AdsManager2]"));
    }

    [Fact]
    public void CameraSensorFpsAndRotation()
    {
        // The camera first follows the car from (0, 0.6, 9). Entering camCheck with puBoost sets
        // targets 1.2 and 0.05, and resetPoint1 sets 0.3 and 1. The camera distance and height
        // dumps must follow that order.
        string o = Playing("set car.Transform.localPosition (0,0.3,10)", "frames 1", "show Main Camera", "trigger enter camCheck puBoost", "frames 10",
            "show Main Camera", "show camCheck", "trigger exit camCheck puBoost", "trigger enter camCheck resetPoint1", "frames 10", "show Main Camera",
            "show camCheck", "tilt 0.5", "frames 1", "gui", "show windmill");
        InOrder(o, "position=(0, 0.6, 9)", "distance=0.9 height=0.4", "targetHeight=1.2 targetDistance=0.05", "distance=1 height=0.3",
            "targetHeight=0.3 targetDistance=1", "Label 0.5", "rotation=(0, 39.6, 0)");
    }
}
