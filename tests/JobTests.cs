/*
 * Loads the game's scenes, drives them with button messages, pointer input and whole frames, then
 * checks the components it finds by hierarchy path. Each test covers one job a player does:
 * continuing from the title, moving between screens, picking a stage or uniform, aiming, firing,
 * moving hazards, bouncing and warping, reaching the goal, pausing, retrying, ads, music, screen
 * fitting and saved progress. Save data is set up through DBAccess before a scene loads, because
 * the scenes read it when they start. Frame counts matter: Load and Press already run two frames,
 * and several checks depend on the exact total.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, through the scenes and frames as a player runs them.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Stage buttons that can be played must show this colour, as stages 1 and 2 do in
    /// ChooseAStage; Blue is what locked, disabled buttons show.
    /// </summary>
    static readonly Color Green = new Color(144f / 255f, 177f / 255f, 131f / 255f, 1f);
    static readonly Color Blue = new Color(68f / 255f, 114f / 255f, 196f / 255f, 1f);

    [Fact]
    public void ContinueFromTheTitle()
    {
        Load("Title");
        Assert.Equal("Stage1-1", Property.nextStageName);
        // The first GoToNextStage is sent with no frames, and nextStageName is changed only
        // afterwards. The scene that loads is still Stage1-1, so changing the name after the first
        // press does not redirect it.
        Find("StartButton").SendMessage("GoToNextStage");
        Property.nextStageName = "Stage1-3";
        Press("StartButton", "GoToNextStage");
        Assert.Equal("Stage1-1", Scene);

        // Saving stage 1-2 as next and restarting on the same save makes the title read it back,
        // giving the name Stage1-2.
        DBAccess.UpdateNextStage("1", "2");
        Restart();
        Load("Title");
        Assert.Equal("Stage1-2", Property.nextStageName);
    }

    [Fact]
    public void MoveBetweenScreens()
    {
        Load("Title");
        Press("UniformSelectButton", "GoToUniformSelect");
        Assert.Equal(("UniformSelect", "Title"), (Scene, Property.prevSceneName));
        // BackButton returns to the screen that prevSceneName recorded at the last screen change.
        Press("BackButton", "GoToPrevScene");
        Assert.Equal("Title", Scene);

        Load("GameOver");
        Press("StageSelectButton", "GoToStageSelect");
        Assert.Equal(("StageSelect", "GameOver"), (Scene, Property.prevSceneName));
        // prevSceneName holds GameOver here, yet going back from StageSelect ends on Title.
        Press("BackButton", "GoToPrevScene");
        Assert.Equal("Title", Scene);

        Load("GameOver");
        Time.timeScale = 0;
        Property.isReward = true;
        // GoToTitle is sent with no frames, then the same button receives GoToStageSelect. After
        // two frames the scene is Title, not StageSelect, timeScale is back to 1 and isReward is
        // cleared.
        Find("TitleButton").SendMessage("GoToTitle");
        Press("TitleButton", "GoToStageSelect");
        Assert.Equal(("Title", 1f, false), (Scene, Time.timeScale, Property.isReward));
    }

    [Fact]
    public void ChooseAStage()
    {
        // Stage 1-1 is saved as cleared with 2 stars and 1-2 as next. That opens buttons 1 and 2,
        // with stars ★ ★ ☆ and ☆ ☆ ☆, and locks buttons 3 to 20.
        DBAccess.UpdateClearInfo("1", "1", 2);
        DBAccess.UpdateNextStage("1", "2");
        Load("StageSelect");
        Assert.Equal((Green, true, "★ ★ ☆"), (Get<Image>("Stage1Button").color, Get<Button>("Stage1Button").enabled, TextOf("Stage1Button/Stars")));
        Assert.Equal((Green, true, "☆ ☆ ☆"), (Get<Image>("Stage2Button").color, Get<Button>("Stage2Button").enabled, TextOf("Stage2Button/Stars")));
        for (int no = 3; no <= 20; no++)
        {
            Assert.Equal((Blue, false), (Get<Image>("Stage" + no + "Button").color, Get<Button>("Stage" + no + "Button").enabled));
        }
        // While level 2 is not reached, ChangeToSprite on its button shows the lock sprite and the
        // stage names stay on level 1.
        Find("Level2Button").SendMessage("ChangeToSprite");
        Assert.Equal(("Level2_Lock", "1-1"), (Get<Image>("Level2Button").sprite.name, TextOf("Stage1Button/StageName")));

        // Passing the StageName object of button 2 as the argument loads Stage1-2 and records it
        // as currentStageName.
        Press("Stage2Button", "GoToButtonTextScene", Find("Stage2Button/StageName"));
        Assert.Equal(("Stage1-2", "Stage1-2"), (Scene, Property.currentStageName));

        // With 2-1 saved as next, level 2 opens. Its button starts nonSelect and turns Select when
        // chosen, level 1 turns nonSelect, level 3 stays locked, the background takes level 2's
        // sprite, and the names read 2-1 to 2-20.
        DBAccess.UpdateNextStage("2", "1");
        Load("StageSelect");
        Assert.Equal("Level2_nonSelect", Get<Image>("Level2Button").sprite.name);
        Find("Level2Button").SendMessage("ChangeToSprite");
        Assert.Equal("Level2_Select", Get<Image>("Level2Button").sprite.name);
        Assert.Equal("Level1_nonSelect", Get<Image>("Level1Button").sprite.name);
        Assert.Equal("Level3_Lock", Get<Image>("Level3Button").sprite.name);
        Assert.Equal("Level2_BackGround", Get<SpriteRenderer>("BackGround").sprite.name);
        Assert.All(Enumerable.Range(1, 20), no => Assert.Equal("2-" + no, TextOf("Stage" + no + "Button/StageName")));
    }

    [Fact]
    public void ChooseAUniform()
    {
        // With uniform 2 unlocked, RockImage is hidden on uniforms 1 and 2 and shown on 3 to 5.
        // The outline starts on uniform 1.
        DBAccess.UpdateUnLockUniform(2);
        Load("UniformSelect");
        bool Locked(int id) => Find("Uniform" + id).transform.Find("RockImage").gameObject.activeSelf;
        bool[] Outlines() => Enumerable.Range(1, 5).Select(id => Get<Outline>("Uniform" + id).enabled).ToArray();
        Assert.Equal(new[] { false, false, true, true, true }, Enumerable.Range(1, 5).Select(Locked));
        Assert.Equal(new[] { true, false, false, false, false }, Outlines());

        // Choosing locked uniform 3 changes nothing: the outline and the saved choice both stay on
        // 1.
        Find("SelectUniformController").SendMessage("ActiveOutline", Find("Uniform3"));
        Assert.Equal((true, 1), (Outlines()[0], DBAccess.SelectUniform()));
        Find("SelectUniformController").SendMessage("ActiveOutline", Find("Uniform2"));
        Assert.Equal(new[] { false, true, false, false, false }, Outlines());
        Assert.Equal(2, DBAccess.SelectUniform());

        // The saved choice carries into a stage, where both the player sprite and the canvas icon
        // become uniformA2.
        Load("Stage1-1");
        Assert.Equal(("uniformA2", "uniformA2"), (Get<SpriteRenderer>("PlayerPrefab").sprite.name, Get<Image>("Canvas/Icon").sprite.name));

        // Reloading the screen draws the outline from the save, not from the default of uniform 1.
        Load("UniformSelect");
        Assert.Equal(new[] { false, true, false, false, false }, Outlines());
        Find("SelectUniformController").SendMessage("ActiveOutline", Find("Uniform1"));
        Assert.Equal(new[] { true, false, false, false, false }, Outlines());
        Assert.Equal(1, DBAccess.SelectUniform());
    }

    [Fact]
    public void AimWithTheGuideLine()
    {
        Load("Stage1-1");
        // Giving the spike ball a body lets Physics2D.Simulate move it, because Simulate steps
        // every free body in the scene.
        Find("SpikeBallPrefab").AddComponent<Rigidbody2D>();
        Vector3 start = Player.transform.position, spike = At("SpikeBallPrefab");
        Aim(start + new Vector3(4, 3, 0));
        // One real step falls while the press is first seen; the preview moves the spike ball no further.
        Near(spike, At("SpikeBallPrefab"), 0.01f);
        // The aim offset (4, 3) has length 5, so the normalised shot direction is (0.8, 0.6), and
        // the cannon's up axis turns to match it.
        Near(new Vector3(0.8f, 0.6f, 0), Player.GetComponent<PlayerController>().shotForward);
        Near(new Vector3(0.8f, 0.6f, 0), Find("Axis/Cannon").transform.rotation * Vector3.up);
        var line = Get<LineRenderer>("AddForceSimulatePrefab/SimLine");
        // Point 99 is 100 steps of 0.02 s, 2 s, after launch. At 10 units/s along (0.8, 0.6), x
        // grows by 16. Gravity, added per step, takes 9.81·0.02²·(1+…+100) = 9.81·0.0004·5050 ≈
        // 19.82 off the rise of 12, leaving y about −7.82.
        Assert.InRange(line.positionCount, 249, 251);
        // Ballistic flight from the player at 10 units/s: x grows by 8 a second, y peaks and falls.
        Near(start + new Vector3(8 * 2f, 6 * 2f - 9.81f * 0.02f * 0.02f * 100 * 101 / 2, 0), line.GetPosition(99), 1e-2f);
        // The highest point must lie at least 20 points from either end, so the plotted arc both
        // rises and falls.
        float[] heights = Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i).y).ToArray();
        int peak = System.Array.IndexOf(heights, heights.Max());
        Assert.InRange(peak, 20, line.positionCount - 20);

        // Aiming at the fixed world point (8.5, 2.5) changes shotForward, while the cannon's
        // rotation stays at the earlier aim.
        Aim(new Vector3(8.5f, 2.5f, 0));
        Near(new Vector3(0.8f, 0.6f, 0), Find("Axis/Cannon").transform.rotation * Vector3.up);
        Vector3 aim = Player.GetComponent<PlayerController>().shotForward;
        Assert.NotEqual(new Vector3(0.8f, 0.6f, 0), aim);

        // Pointing at NotapObject1 empties the guide line and keeps the last shotForward.
        Aim(At("NotapObject1"));
        Assert.Equal(0, line.positionCount);
        Assert.Equal(aim, Player.GetComponent<PlayerController>().shotForward);
    }

    [Fact]
    public void FireAShot()
    {
        Load("Stage1-1");
        Vector3 killer = At("KillerBase/Killer"), board = At("MoveBoard");
        // Fire aims at (4, 3) from the player, which gives a launch velocity of 10·(0.8, 0.6) =
        // (8, 6). y may sit a few gravity steps below 6, each step taking off 9.81·0.02 = 0.196.
        Fire();
        Assert.Null(Player.transform.parent);
        Assert.True(Get<SpriteRenderer>("PlayerPrefab").enabled);
        Assert.False(Body.isKinematic);
        Assert.Equal(1, Property.fireCount);
        Vector2 velocity = Body.velocity;
        Vector3 position = Player.transform.position;
        Assert.Equal(8f, velocity.x, 3);
        Assert.InRange(velocity.y, 5.5f, 6f);
        // One frame is one 0.02 s step. velocity.y drops by 0.1962, then the position moves by the
        // new velocity times 0.02, the order Physics2D.Simulate uses.
        Engine.Frame();
        Assert.Equal(velocity.y - 9.81f * 0.02f, Body.velocity.y, 3);
        Near(position + (Vector3)(Body.velocity * 0.02f), Player.transform.position);
        // Once a shot is in flight, Killer and MoveBoard have both moved.
        Assert.NotEqual(killer, At("KillerBase/Killer"));
        Assert.NotEqual(board, At("MoveBoard"));
    }

    [Fact]
    public void LoseAShot()
    {
        Load("Stage1-1");
        Vector3 killer = At("KillerBase/Killer");
        Fire();
        // Dropping the player to y −8.5 loses the shot. Two frames later a single Player-tagged
        // object sits under Axis/Cannon, the life text reads × 9, and Killer is back where it
        // started.
        Player.transform.position = new Vector3(0, -8.5f, 0);
        Engine.Frames(2);
        // This succeeds only if Find resolves the full path, so the new player must sit directly
        // under Axis/Cannon.
        Assert.Equal("Axis/Cannon/PlayerPrefab", "Axis/Cannon/" + Find("Axis/Cannon/PlayerPrefab").name);
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        Assert.Equal("× 9", TextOf("Canvas/Icon/LifeText"));
        Assert.Equal(killer, At("KillerBase/Killer"));
    }

    [Fact]
    public void MovingStageObjects()
    {
        Load("Stage1-1");
        Vector3 killer = At("KillerBase/Killer"), board = At("MoveBoard");
        // Before any shot, five frames leave Killer, MoveBoard and RotateAxis where they began.
        Engine.Frames(5);
        Assert.Equal((killer, board, 0f), (At("KillerBase/Killer"), At("MoveBoard"), Find("RotateAxis").transform.localEulerAngles.z));

        Fire();
        // Killer's expected offset counts 20 steps of −0.2, giving −4 in x, though only 19 frames
        // follow Fire, so one of its steps falls within Fire. The board's offset is sin(0.02·19)·2
        // ≈ 0.742, and RotateAxis turns 1° back per step, reading 340°.
        int steps = 20;
        Engine.Frames(steps - 1);
        Near(killer + new Vector3(-0.2f * steps, 0, 0), At("KillerBase/Killer"));
        Near(board + new Vector3(Mathf.Sin(0.02f * (steps - 1)) * 2, 0, 0), At("MoveBoard"));
        Assert.Equal(360f - steps, Find("RotateAxis").transform.localEulerAngles.z, 2);
    }

    [Fact]
    public void BounceWarpDunk()
    {
        Load("Stage1-1");
        // A contact with incoming (3, −4) and normal (0, 1) leaves the body at (3.6, 4.8), which
        // is the reflection (3, 4) scaled by 1.2. It also plays the bound sound once.
        Touch(Find("Bound"), Player, 3, -4, 0, 1);
        Near(new Vector3(3.6f, 4.8f, 0), Body.velocity);
        Assert.Equal("bound", Get<AudioSource>("Bound").oneShots.Single().name);

        // Entering PortalA then PortalB places the player at PortalB and turns (2, 1) into (−1,
        // 2): a quarter turn anticlockwise at the same speed.
        Body.velocity = new Vector2(2, 1);
        Trigger(Find("PortalA"), "OnTriggerEnter2D", Player);
        Trigger(Find("PortalB"), "OnTriggerEnter2D", Player);
        Near(At("Portal/PortalB"), Player.transform.position);
        Near(new Vector3(-1, 2, 0), Body.velocity);

        // While the player stays in AnimationCollider, sound02 plays and the sprite becomes
        // uniformB1; leaving restores uniformA1.
        Trigger(Player, "OnTriggerEnter2D", Find("AnimationCollider"));
        Trigger(Player, "OnTriggerStay2D", Find("AnimationCollider"));
        Assert.Equal(("sound02", "uniformB1"), (Get<AudioSource>("PlayerPrefab").oneShots.Last().name, Get<SpriteRenderer>("PlayerPrefab").sprite.name));
        Trigger(Player, "OnTriggerExit2D", Find("AnimationCollider"));
        Assert.Equal("uniformA1", Get<SpriteRenderer>("PlayerPrefab").sprite.name);
    }

    [Fact]
    public void ReachTheGoal()
    {
        Load("Stage1-1");
        Fire();
        // Reaching the goal after one shot gives 3 stars and saves ClearFlg 1 and Star 3 for stage
        // 1-1. It also advances the next stage to 1-2 and freezes the player's body.
        Touch(Find("GoalPrefab"), Player);
        Assert.Equal(3, Property.star);
        DataRow stage = DBAccess.SelectCurrentStageInfo("1", "1");
        Assert.Equal((1, 3), ((int)stage["ClearFlg"], (int)stage["Star"]));
        Assert.Equal(("1-2", 3, "Stage1-2"), (DBAccess.getNextStage(), DBAccess.SelectStarCount(), Property.nextStageName));
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, Body.constraints);
        // The Clear scene loads on the 45th frame after the goal, not on the 44th.
        Engine.Frames(44);
        Assert.Equal("Stage1-1", Scene);
        Engine.Frame();
        Assert.Equal("Clear", Scene);
    }

    [Fact]
    public void ClearScreen()
    {
        Load("Stage1-1");
        // Reaching the goal with no shot fired also shows three stars, and 46 frames are enough
        // for the Clear scene to be up.
        Touch(Find("GoalPrefab"), Player);
        Engine.Frames(46);
        Assert.Equal(("Stage1-1 クリア！", "★ ★ ★"), (TextOf("StageNameText"), TextOf("ClearStar")));
        Assert.Null(Find("Panel"));
        Press("NextButton", "GotoNext");
        Assert.Equal("Stage1-2", Scene);
    }

    [Fact]
    public void Pause()
    {
        Load("Stage1-1");
        Aim(Player.transform.position + new Vector3(4, 3, 0));
        // Pausing in mid-aim sets timeScale to 0 and shows a PauseMenu-tagged object; a second
        // press resumes and removes it.
        Press("PauseButton", "ActivePauseModal");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.FindGameObjectWithTag("PauseMenu"));
        Assert.Equal("Stage1-1", TextOf("Canvas/StageNameText"));
        Vector3 killer = At("KillerBase/Killer");
        Press("PauseButton", "ActivePauseModal");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.FindGameObjectWithTag("PauseMenu"));

        // This time the game is paused again, the pointer is released for a frame while paused,
        // and the menu is closed with destroyModal. Afterwards time runs, the player is still on
        // the cannon, no shot was counted, and Killer has not moved since the first pause.
        Press("PauseButton", "ActivePauseModal");
        Input.SetMouse(false, Input.mousePosition);
        Engine.Frame();
        GameObject.FindGameObjectWithTag("PauseMenu").SendMessage("destroyModal");
        Engine.Frames(3);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.FindGameObjectWithTag("PauseMenu"));
        Assert.NotNull(Find("Axis/Cannon/PlayerPrefab"));
        Assert.Equal((0, killer), (Property.fireCount, At("KillerBase/Killer")));
    }

    [Fact]
    public void Retry()
    {
        Load("Stage1-1");
        Load("GameOver");
        // RetryStage plays its sound at once. The scene is still GameOver 49 frames after the
        // press and is Stage1-1 by the 51st.
        Press("RetryButton", "RetryStage");
        Assert.Equal("RetryButton_se", Get<AudioSource>("RetryButton").oneShots.Single().name);
        Engine.Frames(47);
        Assert.Equal("GameOver", Scene);
        Engine.Frames(2);
        Assert.Equal("Stage1-1", Scene);

        Load("GameOver");
        Property.fireCount = 4;
        // The rewarded retry at once resets fireCount, stops the BGM and sets isClose. The stage
        // it loads has isReward set, and its guide line holds about 500 points, twice the roughly
        // 250 of a normal aim.
        Find("RewardRetryButton").SendMessage("GotoRewardAndRetry");
        Assert.Equal((0, false, true), (Property.fireCount, Get<AudioSource>("BGM").isPlaying, Property.isClose));
        Engine.Frames(3);
        Aim(Player.transform.position + new Vector3(4, 3, 0));
        Assert.Equal(("Stage1-1", true), (Scene, Property.isReward));
        Assert.InRange(Get<LineRenderer>("AddForceSimulatePrefab/SimLine").positionCount, 499, 501);
    }

    [Fact]
    public void Ads()
    {
        Load("Title");
        AdMobManager manager = AdMobManager.instance;
        Assert.Equal((true, AdPosition.Bottom, "YOUR_BANNER_AD_UNIT_ID"), (manager.bannerView.isLoaded, manager.bannerView.position, manager.bannerView.adUnitId));
        Assert.True(manager.rewardBasedVideo.IsLoaded());
        int rewards = 0, handled = 0;
        RewardBasedVideoAd.Instance.OnAdRewarded += (sender, reward) => rewards++;
        // Show runs the given handler once, raises OnAdRewarded once, sets isClose and leaves a
        // video loaded for the next call.
        manager.Show(() => handled++);
        Assert.Equal((1, 1, true, true), (rewards, handled, Property.isClose, manager.rewardBasedVideo.IsLoaded()));

        // After a scene change only the first AdMobManager is left.
        Load("StageSelect");
        Assert.Same(manager, Object.FindObjectsOfType<AdMobManager>().Single());
    }

    [Fact]
    public void BackgroundMusic()
    {
        Load("Title");
        var music = Get<AudioSource>("BGM");
        // Volume rises by 0.01 a frame: 0.5 at this point, 0.99 after 49 more frames and 1 after
        // one more.
        Engine.Frames(50);
        Assert.Equal(0.5f, music.volume, 3);
        Engine.Frames(49);
        Assert.Equal(0.99f, music.volume, 3);
        Engine.Frame();
        Assert.Equal(1f, music.volume, 3);

        Load("StageSelect");
        Assert.Same(BGM.instance, Object.FindObjectsOfType<BGM>().Single());
        // If the music is paused, showing an ad leads within one frame to the music playing again
        // from volume 0, with isClose cleared.
        music.Pause();
        AdMobManager.instance.Show(() => { });
        Engine.Frame();
        Assert.Equal((true, 0f, false), (music.isPlaying, music.volume, Property.isClose));
    }

    [Fact]
    public void FitToTheScreen()
    {
        Load("Title");
        // The view is 10 units tall (orthographic size 5) and 10·1334/750 ≈ 17.79 wide. The title
        // background is scaled to a quarter and a third of those, about (4.45, 3.33).
        var view = new Vector3(10f * 1334 / 750, 10, 0);
        Near(new Vector3(view.x / 4, view.y / 3, 0), Find("BackGround").transform.localScale);
        Near(Vector3.zero, At("BackGround"));
        Assert.Equal(5f, Camera.main.orthographicSize, 4);

        Load("StageSelect");
        Find("BackGround").SendMessage("FillScreen");
        Near(new Vector3(view.x / 4, view.y / 3, 0), Find("BackGround").transform.localScale);

        Load("Stage1-1");
        Near(view, Find("StageBackground").transform.localScale);
        // PauseButton sits at the right edge of the view, x ≈ 8.89, at the top, y = 5, with z −10.
        Near(new Vector3(view.x / 2, 5, -10), At("PauseButton"));

        // At 1024×768, an aspect of 1.333, the camera size grows to 5·1.7787/1.3333 ≈ 6.67, which
        // keeps the width at about 17.79 units.
        Screen.width = 1024;
        Screen.height = 768;
        Load("Title");
        Assert.Equal(5f * 1.7786666f / (1024f / 768f), Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void SoundOnStart()
    {
        Load("Stage1-1");
        // Entering a stage plays exactly one cannon sound, either cannon01 or cannon02.
        Assert.Contains(Get<AudioSource>("Axis/Cannon").oneShots.Single().name, new[] { "cannon01", "cannon02" });
    }

    [Fact]
    public void SavedProgress()
    {
        // Clearing 1-1 and restarting on the same save keeps the next stage, the star total and
        // the clear flag, along with 20 stage rows for level 1.
        Load("Stage1-1");
        Touch(Find("GoalPrefab"), Player);
        Engine.Frames(46);
        Restart();
        Load("Title");
        Assert.Equal(("Stage1-2", 3), (Property.nextStageName, DBAccess.SelectStarCount()));
        Assert.Equal(1, (int)DBAccess.SelectCurrentStageInfo("1", "1")["ClearFlg"]);
        Assert.Equal(20, DBAccess.stageDetails(1).Count);
        // SelectNextUniform gives {2, 6} at three stars, and {0, 0} once uniforms 2 to 5 are all
        // unlocked.
        Assert.Equal(new[] { 2, 6 }, DBAccess.SelectNextUniform());
        for (int id = 2; id <= 5; id++) DBAccess.UpdateUnLockUniform(id);
        Assert.Equal(new[] { 0, 0 }, DBAccess.SelectNextUniform());
    }
}
