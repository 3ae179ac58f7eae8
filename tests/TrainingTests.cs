/*
 * Drives the training flow scene by scene through a scripted harness. Each test starts a scene
 * with a training kind (and in places a goal), feeds accelerometer, gyro or clock input, then
 * asserts on shown text, blend-shape weights, active objects and the current scene name. Repeated
 * identical accelerometer samples show that counting needs a change of pose, not a held pose.
 * Timing checks bracket each transition between a wait just before it and a wait just after it.
 * Several tests call Game.Start again partway through to check a second case from a newly started
 * scene.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrainingTests
{
    /// <summary>
    /// Reads the counter label; with no goal given, the practice tests expect it in the form "n /
    /// 10 回".
    /// </summary>
    static string Count { get { return Game.Get<Text>("ValueText").text; } }

    [Fact]
    public void DemonstrationShowsTheMotionThenMovesOnAfterElevenSeconds()
    {
        Game.Start(SceneName.DemonstrationScene, 2);
        Assert.Equal("udetate(Clone)", Game.Get<Animator>("shoko90(Clone)").runtimeAnimatorController.name);
        Assert.Equal(60f, Game.Get<SkinnedMeshRenderer>("face00").GetBlendShapeWeight(1));
        // The 10.5 s and 1.5 s waits bracket the move: the demonstration is still showing at 10.5
        // s and practice has started by 12 s.
        Game.Seconds(10.5f);
        Assert.Equal("DemonstrationScene", Game.Scene);
        Game.Seconds(1.5f);
        Assert.Equal("PracticeScene", Game.Scene);
    }

    [Fact]
    public void ReadyOverlayShowsTheInstructionAndHidesAfterSixSeconds()
    {
        Game.Start(SceneName.PrePracticeScene, 3);
        Assert.Equal("※上半身を起こした後、正面を向いてください", Game.Get<Text>("TrainingReady/Message").text);
        Assert.Equal("training_ready_3", Game.Get<Image>("ReadyImage").sprite.name);
        // Waits of 5.5 s and then 6.5 s in total bracket the six-second hide of the overlay.
        Game.Seconds(5.5f);
        Assert.True(Game.Find("TrainingReady").activeSelf);
        Game.Seconds(1);
        Assert.False(Game.Find("TrainingReady").activeSelf);
    }

    [Fact]
    public void SitUpCountsOnceForAHeldPoseAndSmiles()
    {
        Game.Start(SceneName.PracticeScene, 1);
        // The upright sample (z = 1) sets the starting pose. The first (0, 0.5, -0.8) sample
        // counts one sit-up, and repeating it adds nothing because the pose has not changed back.
        Game.Accel(0, 0, 1);
        Game.Accel(0, 0.5f, -0.8f);
        Game.Accel(0, 0.5f, -0.8f);
        Assert.Equal("1 / 10 回", Count);
        Assert.Equal(100f, Game.Get<SkinnedMeshRenderer>("face00").GetBlendShapeWeight(0));
        // After 1.2 s the weight on shape 0 has fallen from 100 back to 0.
        Game.Seconds(1.2f);
        Assert.Equal(0f, Game.Get<SkinnedMeshRenderer>("face00").GetBlendShapeWeight(0));
        // Going upright again lets the next sit-up sample raise the count to 2.
        Game.Accel(0, 0, 1);
        Game.Accel(0, 0.5f, -0.8f);
        Assert.Equal("2 / 10 回", Count);
    }

    [Fact]
    public void PushUpAndBackExtensionCountFromTheirPoses()
    {
        Game.Start(SceneName.PracticeScene, 2);
        // The first (0, -0.9, 0) sample counts and its repeat does not. After the (0, -0.4, -0.6)
        // sample, the next (0, -0.9, 0) counts again, giving 2. The back-extension case below
        // follows the same pattern with its own poses.
        Game.Accel(0, -0.9f, 0);
        Game.Accel(0, -0.9f, 0);
        Game.Accel(0, -0.4f, -0.6f);
        Game.Accel(0, -0.9f, 0);
        Assert.Equal("2 / 10 回", Count);

        Game.Start(SceneName.PracticeScene, 3);
        Game.Accel(0, 0, -0.6f);
        Game.Accel(0, 0, -0.6f);
        Game.Accel(0, -1, 0.1f);
        Game.Accel(0, 0, -0.6f);
        Assert.Equal("2 / 10 回", Count);
    }

    [Fact]
    public void SquatCountsFromUserAccelerationHeldAlongGravity()
    {
        Game.Start(SceneName.PracticeScene, 4);
        // With gravity along -y, pressing down for 0.3 s and then pushing up counts only once the
        // upward push has been held. The push has not counted after 0.05 s but has counted after
        // 0.3 s.
        Input.gyro.gravity = new Vector3(0, -1, 0);
        Input.gyro.userAcceleration = new Vector3(0, -0.5f, 0);
        Game.Seconds(0.3f);
        Input.gyro.userAcceleration = new Vector3(0, 0.5f, 0);
        Game.Seconds(0.05f);
        Assert.Equal("0 / 10 回", Count);
        Game.Seconds(0.25f);
        Assert.Equal("1 / 10 回", Count);
    }

    [Fact]
    public void ReachingTheGoalShowsTheResult()
    {
        // The third argument sets a goal of two, so two full sit-up cycles end the practice.
        Game.Start(SceneName.PracticeScene, 1, 2);
        Game.Accel(0, 0, 1);
        for (int i = 0; i < 2; i++)
        {
            Game.Accel(0, 0.5f, -0.8f);
            Game.Accel(0, 0, 1);
        }
        Game.Seconds(1.5f);

        Assert.Equal("ResultScene", Game.Scene);
        Assert.Equal(2, AppBase.trainingClearCount);
        // Calories must lie between 0.51 and 0.61 per repetition, with rounding slack, and must
        // already be rounded to two decimals. The result text embeds that same value.
        Assert.InRange(AppBase.kcalValue, 2 * 0.51f - 0.005f, 2 * 0.61f + 0.005f);
        Assert.Equal(Math.Round(AppBase.kcalValue, 2), AppBase.kcalValue, 4);
        Assert.Equal("腹筋運動", Game.Get<Text>("Canvas/Title").text);
        Assert.Equal("2回達成!\n" + AppBase.kcalValue + "Kcal消費成功♪", Game.Get<Text>("Canvas/Result").text);
    }

    [Fact]
    public void GiveUpPopupClosesOrGoesHome()
    {
        Game.Start(SceneName.PracticeScene, 1);
        // Pressing 'no' only closes the popup; pressing 'yes' reaches home once the 1.5 s
        // transition has passed.
        Game.Click("GiveUpButton");
        Assert.True(Game.Find("PopupGiveUp").activeSelf);
        Game.Click("PopupGiveUp/Button/no");
        Assert.False(Game.Find("PopupGiveUp").activeSelf);

        Game.Click("GiveUpButton");
        Game.Click("PopupGiveUp/Button/yes");
        Game.Seconds(1.5f);
        Assert.Equal("HomeScene", Game.Scene);
    }

    [Fact]
    public void ResultPlaysTheJingleThenOffersAgainOrHome()
    {
        Game.Start(SceneName.ResultScene, 1, 10);
        // Both sounds start as soon as the result scene starts. The popup stays hidden at 2.5 s,
        // appears by 3.5 s, and NormaClear stays hidden in this run.
        Assert.True(Game.Playing("JINGLE_1"));
        Assert.True(Game.Playing("BGM_1"));
        Game.Seconds(2.5f);
        Assert.False(Game.Find("PopupResult").activeSelf);
        Game.Seconds(1);
        Assert.True(Game.Find("PopupResult").activeSelf);
        Assert.False(Game.Find("NormaClear").activeSelf);
        Game.Click("PopupResult/Button/yes");
        Game.Seconds(1.5f);
        Assert.Equal("PracticeScene", Game.Scene);

        Game.Start(SceneName.ResultScene, 1, 10);
        Game.Seconds(3.5f);
        // Console.Error is captured while 'no' is pressed with logging enabled, so the test can
        // check that the quoted message is not written. The original stderr is restored before the
        // assertion.
        StringWriter log = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(log);
        Debug.logger.logEnabled = true;
        Game.Click("PopupResult/Button/no");
        Console.SetError(stderr);
        Assert.DoesNotContain("遷移演出中", log.ToString());
        Game.Seconds(1.5f);
        Assert.Equal("HomeScene", Game.Scene);

        Game.Start(SceneName.ResultScene, 1, 10);
        // With no button pressed, the result scene has gone home by 15.5 s.
        Game.Seconds(15.5f);
        Assert.Equal("HomeScene", Game.Scene);
    }

    [Fact]
    public void ShakeOpensThePopupOnceAndYesQuitsAtHomeOrGoesHome()
    {
        Game.Start(SceneName.HomeScene);
        bool quit = false;
        // Quitting is observed through Application.quitting. The handler is removed before
        // asserting so that it does not outlive this test.
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Assert.Equal("端末が振られました。\nアプリを閉じますか？", Game.Get<Text>("PopupShake/Message").text);
        Game.Accel(3, 0, 0);
        Assert.True(Game.Find("PopupShake").activeSelf);
        // After 'no' and a 0.5 s wait the popup is closed, and a shake in the opposite direction
        // opens it again.
        Game.Seconds(2);
        Game.Click("PopupShake/Button/no");
        Game.Seconds(0.5f);
        Assert.False(Game.Find("PopupShake").activeSelf);
        Game.Accel(-3, 0, 0);
        Assert.True(Game.Find("PopupShake").activeSelf);
        Game.Click("PopupShake/Button/yes");
        Application.quitting -= onQuit;
        Assert.True(quit);

        Game.Start(SceneName.PracticeScene, 1);
        // In the practice scene, 'yes' on the shake popup leads home rather than raising quitting.
        Game.Accel(3, 0, 0);
        Game.Click("PopupShake/Button/yes");
        Game.Seconds(1.5f);
        Assert.Equal("HomeScene", Game.Scene);
    }

    [Fact]
    public void TextDisplayDropsItsFirstSitUp()
    {
        Game.Start(SceneName.PrePracticeScene, 1);
        // The first sit-up pose is not counted. The label stays at 0 until an upright sample and a
        // second sit-up pose bring it to 1.
        Game.Accel(0, 0, -0.7f);
        Assert.Equal("SITUP COUNT：0", Game.Get<Text>("SitUpCount").text);
        Game.Accel(0, 0, 1);
        Game.Accel(0, 0, -0.7f);
        Assert.Equal("SITUP COUNT：1", Game.Get<Text>("SitUpCount").text);
        // Setting the acceleration directly and stepping one frame goes upright without
        // Game.Accel. The sit-up pose that follows leaves the count at 1.
        Input.acceleration = new Vector3(0, 0, 1);
        EngineLoop.Step();
        Game.Accel(0, 0, -0.7f);
        Assert.Equal("SITUP COUNT：1", Game.Get<Text>("SitUpCount").text);
        Assert.StartsWith("accel-X：", Game.Get<Text>("AccelValue").text);
    }

    [Fact]
    public void CameraIsPlacedFromTheModelsDummies()
    {
        Game.Start(SceneName.PracticeScene, 2);
        // Raising the face dummy to y = 0.5 places the camera at that height and at z = -0.62 once
        // 0.2 s have passed.
        Game.Find("FaceDummy").transform.localPosition = new Vector3(0, 0.5f, 0);
        Game.Seconds(0.2f);
        Vector3 camera = Game.Find("Main Camera").transform.position;
        Assert.Equal(0.5f, camera.y, 3);
        Assert.Equal(-0.47f - 0.15f, camera.z, 3);

        Game.Start(SceneName.DemonstrationScene, 2);
        Game.Seconds(0.2f);
        // In the demonstration the camera stands back by half the distance from the origin to (0,
        // 1.5, 0.05), about 0.75.
        Assert.Equal(-Vector3.Distance(new Vector3(0, 1.5f, 0.05f), Vector3.zero) / 2, Game.Find("Main Camera").transform.position.z, 2);
    }

    [Fact]
    public void OrbitCameraTurnsAroundTheModelByTheGyroAndMasksAreKept()
    {
        Game.Start(SceneName.CostumeScene);
        // As the gyro roll goes from 20 to 50 degrees, the camera moves but keeps its distance to
        // LookAt and keeps facing it.
        Input.gyro.attitude = Quaternion.Euler(0, 0, 20);
        Game.Seconds(0.3f);
        Transform camera = Game.Find("Main Camera").transform;
        Vector3 center = Game.Find("LookAt").transform.position;
        Vector3 before = camera.position;
        float distance = Vector3.Distance(before, center);

        Input.gyro.attitude = Quaternion.Euler(0, 0, 50);
        EngineLoop.Step();

        Assert.True(Vector3.Distance(before, camera.position) > 0.1f);
        Assert.Equal(distance, Vector3.Distance(camera.position, center), 3);
        Assert.True(Vector3.Angle(camera.forward, center - camera.position) < 1f);

        // Culling masks set to zero are restored on the next frame: -1 (all layers) for the main
        // camera and 260 for the UI camera.
        Game.Get<Camera>("Main Camera").cullingMask = 0;
        Game.Get<Camera>("UI Camera").cullingMask = 0;
        EngineLoop.Step();
        Assert.Equal(-1, Game.Get<Camera>("Main Camera").cullingMask);
        Assert.Equal(260, Game.Get<Camera>("UI Camera").cullingMask);
    }
}
