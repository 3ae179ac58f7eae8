/*
 * Plays through scene flows with clicks and stepped time, checking scene names, AppBase values, UI
 * text, audio and saved prefs. Each test begins with Game.Start, so statics and prefs set by
 * earlier tests do not carry over. Listener and Leaver record UtilButton taps, and Leaver removes
 * itself from inside its own callback.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    [Fact]
    public void SplashReachesTheTitle()
    {
        Game.Start(SceneName.SplashScene);
        // At 6 s the splash is still shown, and by 10 s the title has loaded.
        Game.Seconds(6);
        Assert.Equal("SplashScene", Game.Scene);
        Game.Seconds(4);
        Assert.Equal("TitleScene", Game.Scene);
        Game.Click("Start");
        Game.Seconds(6);
        Assert.Equal("HomeScene", Game.Scene);
    }

    [Fact]
    public void TitleSwitchesVrModeAndStartGoesHomeWithMusic()
    {
        Game.Start(SceneName.TitleScene);
        Game.Click("VROff");
        Game.Seconds(0.1f);

        Assert.False(AppBase.vrCameraEnabled);
        Assert.False(Game.Get<GvrViewer>("Main Camera").VRModeEnabled);
        // Exactly one SelectMarker exists, and it sits under the VROff button.
        Assert.Equal("VROff", GameObject.FindGameObjectsWithTag("SelectMarker").Single().transform.parent.name);

        Game.Click("Start");
        Game.Seconds(1.5f);
        Assert.Equal("HomeScene", Game.Scene);
        Assert.True(Game.Playing("BGM_1"));
    }

    [Fact]
    public void HomeConfirmsTheTrainingAndLevel()
    {
        Game.Start(SceneName.HomeScene);
        Game.Click("MenuButton");
        Game.Click("Training_2");
        Game.Click("Level3");
        // Training_2 with Level3 asks to confirm Hard with 50 repetitions in total.
        Assert.Equal("難易度「Hard」\n合計50回行います。", Game.Get<Text>("PopupPractice/Message").text);

        // No closes the confirmation and returns to the difficulty popup, so Level3 can be chosen
        // again.
        Game.Click("PopupPractice/Button/no");
        Assert.True(Game.Find("PopupDifficult").activeSelf);
        Assert.False(Game.Find("PopupPractice").activeSelf);

        Game.Click("Level3");
        Game.Click("PopupPractice/Button/yes");
        Game.Seconds(1.5f);
        Assert.Equal("DemonstrationScene", Game.Scene);
        // Yes stores the count and training type in AppBase before the demonstration scene loads.
        Assert.Equal(50, AppBase.trainingClearCount);
        Assert.Equal(2, AppBase.trainingType);
    }

    [Fact]
    public void DifficultyPopupButtonTakesItsCountFromAppData()
    {
        Game.Start(SceneName.HomeScene);
        Game.Click("MenuButton");
        Game.Click("Training_1");
        Game.Seconds(0.1f);
        Game.Click("Difficult_2");
        Game.Seconds(1.5f);

        // The 30 replaces the 10 that Game.Start set and comes from the app data behind the
        // Difficult_2 button.
        Assert.Equal(30, AppBase.trainingClearCount);
        Assert.Equal("DemonstrationScene", Game.Scene);
    }

    [Fact]
    public void ChosenCostumeIsSavedWornAndMarked()
    {
        Game.Start(SceneName.HomeScene);
        Assert.Equal("shoko91_Top", Game.Get<SkinnedMeshRenderer>("Body_Top").sharedMesh.name);
        Game.Click("Costume");
        Game.Seconds(1.5f);
        Assert.Equal("CostumeScene", Game.Scene);
        // The worn-costume marker starts on costume 0.
        Assert.NotNull(Game.Find("Costume0(Clone)/SetCostume(Clone)"));

        Game.Click("Costume2(Clone)");
        Assert.Equal("水着に\n 着替えますか？", Game.Get<Text>("PopupCostumeChange/Message").text);
        Game.Click("PopupCostumeChange/Button/yes");
        Game.Seconds(3);

        // The choice is saved to player prefs as 2, the body top switches mesh and material, the
        // bottom renderer is disabled, and the worn item loses its Button but gains the marker.
        Assert.Equal(2, PlayerPrefsData.CostumeData);
        SkinnedMeshRenderer top = Game.Get<SkinnedMeshRenderer>("Body_Top");
        Assert.Equal("shoko92_Top", top.sharedMesh.name);
        Assert.Equal("Top_02_swimwear", top.sharedMaterial.name);
        Assert.False(Game.Get<SkinnedMeshRenderer>("Body_Bottom").enabled);
        Assert.Null(Game.Find("Costume2(Clone)").GetComponent<Button>());
        Assert.NotNull(Game.Find("Costume2(Clone)/SetCostume(Clone)"));
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("ContentButton").Length);

        Game.Click("BackButton");
        Game.Seconds(1.5f);
        Assert.Equal("HomeScene", Game.Scene);
    }

    [Fact]
    public void SecondTransitionDuringAFadeIsRefused()
    {
        Game.Start(SceneName.HomeScene);
        TransitionManager transition = SingletonMono<TransitionManager>.Instance;
        // The second call comes while the first fade runs and is refused, so the costume scene
        // loads and Home is recorded as the last scene.
        transition.LoadSceneEffect<TransitionFade>(SceneName.CostumeScene);
        transition.LoadSceneEffect<TransitionFade>(SceneName.TitleScene);
        Game.Seconds(1.5f);

        Assert.Equal("CostumeScene", Game.Scene);
        Assert.False(transition.IsTransition);
        Assert.Equal("HomeScene", transition.LastSceneName);

        bool done = false;
        // A transition started from a finished transition's callback is accepted, and its own
        // callback still runs.
        transition.LoadSceneEffect<TransitionFade>(SceneName.HomeScene, () => transition.LoadSceneEffect<TransitionFade>(SceneName.TitleScene, () => done = true));
        Game.Seconds(3);
        Assert.Equal("TitleScene", Game.Scene);
        Assert.True(done);
    }

    [Fact]
    public void VolumeIsReadBackAndBgmFadeEndsAtItsGoal()
    {
        Game.Start(SceneName.TitleScene);
        SingletonMono<AudioManager>.Instance.BgmVolume = 0.2f;
        // The engine is reset after the volume is set, and the BGM source still reads back 0.2.
        EngineLoop.Reset();
        AudioManager audio = SingletonMono<AudioManager>.Instance;
        AudioSource bgm = audio.GetComponents<AudioSource>()[0];
        Assert.Equal(0.2f, bgm.volume);

        bool done = false;
        audio.FadeBGM(0.8f, true, () => done = true);
        Game.Seconds(1);
        Assert.True(done);
        // The fade toward 0.8 ends within a second, calls back, and stops within 0.02 of its goal.
        Assert.InRange(bgm.volume, 0.8f, 0.82f);

        audio.FadeBGM(0f, false, null);
        Game.Seconds(1.5f);
        Assert.Equal(0f, bgm.volume);
        // Fading to zero changes the source's volume but leaves the stored BgmVolume at 0.2.
        Assert.Equal(0.2f, audio.BgmVolume);
    }

    public class Listener
    {
        public List<string> clicks = new List<string>();
        public void OnClick(string name) { clicks.Add(name); }
    }

    public class Leaver
    {
        public int clicks;
        /// <summary>
        /// Removes itself from inside the tap callback, so it hears exactly one tap.
        /// </summary>
        public void OnClick(string name) { clicks++; UtilButton.RemoveLisner(this); }
    }

    [Fact]
    public void UtilButtonTapReachesListenersOrOnlyTheNewestExclusiveOne()
    {
        Game.Start(SceneName.TitleScene);
        new GameObject("Tap").AddComponent<UtilButton>();
        // A new UtilButton gives its Button a disabled alpha of 128/255.
        Assert.Equal(128 / 255f, Game.Get<Button>("Tap").colors.disabledColor.a, 3);
        Listener a = new Listener(), b = new Listener(), locked = new Listener(), newest = new Listener();
        Leaver leaver = new Leaver();
        UtilButton.AddListener(leaver);
        UtilButton.AddListener(a);
        UtilButton.AddListener(b);
        // First tap: leaver, a and b all hear it, and leaver then drops out.
        Game.Click("Tap");
        UtilButton.AddListener(locked, true);
        UtilButton.AddListener(newest, true);
        // With exclusive listeners added, the second tap reaches only newest, the latest exclusive
        // one; a, b and locked hear nothing.
        Game.Click("Tap");
        UtilButton.RemoveLisner(newest);
        // Once newest is removed, locked is the latest exclusive listener and gets the third tap
        // alone.
        Game.Click("Tap");

        Assert.Equal(1, leaver.clicks);
        Assert.Equal(new[] { "Tap" }, a.clicks);
        Assert.Equal(new[] { "Tap" }, b.clicks);
        Assert.Equal(new[] { "Tap" }, newest.clicks);
        Assert.Equal(new[] { "Tap" }, locked.clicks);
    }

    [Fact]
    public void ScrollSnapsToTheNearestItemAndToATappedIndex()
    {
        Game.Start(SceneName.CostumeScene);
        ScrollRect scroll = Game.Get<ScrollRect>("CostumeList");
        ScrollSnapSelector snap = Game.Get<ScrollSnapSelector>("CostumeList");

        // A drag of 0.6 ends snapped to item 1 at position 0.5, the middle of three items.
        EngineLoop.Drag(Game.Find("CostumeList"), 0.6f);
        Game.Seconds(1);
        Assert.Equal(1, snap.CurrentIndex);
        Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);

        // Centring on index 2 moves to the end, position 1.
        snap.OnCenter(2);
        Game.Seconds(1);
        Assert.Equal(1f, scroll.horizontalNormalizedPosition);

        // With two items destroyed, centring on index 0 leaves the position at 1.
        Object.Destroy(Game.Find("Costume1(Clone)"));
        Object.Destroy(Game.Find("Costume2(Clone)"));
        EngineLoop.Step();
        snap.OnCenter(0);
        Game.Seconds(1);
        Assert.Equal(1f, scroll.horizontalNormalizedPosition);
    }

    [Fact]
    public void ToggleShowsTheOffSpriteWhenTurnedOff()
    {
        Game.Start(SceneName.TitleScene);
        Assert.Equal("Yes", Game.Get<Image>("Toggle").sprite.name);
        Game.Click("Toggle");
        // Clicking swaps the toggle's sprite from Yes to No.
        Assert.Equal("No", Game.Get<Image>("Toggle").sprite.name);
    }
}
