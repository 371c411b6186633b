/*
 * Checks the game's rules through the GameTest harness. Each test loads a scene, acts on it by
 * touching objects, firing, pressing buttons or setting fields, and then advances the engine frame
 * by frame. It then asserts on the scene name, on-screen text, static Property values and what
 * DBAccess reads back. The SQLite layer and the ad retry are also driven directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Reads the Star column of the stored row for stage 1-1, cast to int.
    /// </summary>
    static int StarsSaved => (int)DBAccess.SelectCurrentStageInfo("1", "1")["Star"];

    /// <summary>
    /// Reloads Stage1-1 and sets the director's life before the goal touch, so the star result
    /// depends only on the given life count.
    /// </summary>
    void GoalWithLives(int life)
    {
        Load("Stage1-1");
        Get<GameDirector>("GameDirector").life = life;
        Touch(Find("GoalPrefab"), Player);
    }

    [Fact]
    public void GoalStarsFollowTheLivesLeftAndNeverDrop()
    {
        // Seven lives give 2 stars and save 2. Four lives give 1 star but the saved value stays 2.
        // Ten lives give 3 stars and raise the saved and total counts to 3.
        GoalWithLives(7);
        Assert.Equal((2, 2), (Property.star, StarsSaved));
        GoalWithLives(4);
        Assert.Equal((1, 2), (Property.star, StarsSaved));
        GoalWithLives(10);
        Assert.Equal((3, 3, 3), (Property.star, StarsSaved, DBAccess.SelectStarCount()));
        // Once 1-1 is cleared, the next stage reported is 1-2.
        Assert.Equal("1-2", DBAccess.getNextStage());
    }

    [Fact]
    public void GoalIgnoresTheBallAndAPlayerThatTouchedARotateBar()
    {
        Load("Stage1-1");
        // Neither the ball at the goal nor a player that touched the rotate bar counts as a clear,
        // even after 50 frames.
        Touch(Find("GoalPrefab"), Find("AddForceSimulatePrefab/Ball"));
        Touch(Player, Find("RotateAxis/RotateBar"));
        Touch(Find("GoalPrefab"), Player);
        Engine.Frames(50);
        Assert.Equal(("Stage1-1", 0, "1-1"), (Scene, StarsSaved, DBAccess.getNextStage()));
    }

    [Fact]
    public void EachHazardCostsOneLifePerHit()
    {
        Load("Stage1-1");
        Fire();
        Touch(Find("SpikeBallPrefab"), Player);
        Engine.Frames(2);
        // Life starts at × 10. A spike hit takes one life and plays exactly one one-shot, named
        // spike.
        Assert.Equal(("× 9", "spike"), (TextOf("Canvas/Icon/LifeText"), Get<AudioSource>("SpikeBallPrefab").oneShots.Single().name));
        Fire();
        Touch(Find("Needle"), Player);
        Engine.Frames(2);
        Assert.Equal("× 8", TextOf("Canvas/Icon/LifeText"));
        // The killer is touched twice within one shot but takes only one life, and one Player
        // object remains.
        Fire();
        Touch(Find("KillerBase/Killer"), Player);
        Touch(Find("KillerBase/Killer"), Player);
        Engine.Frames(2);
        Assert.Equal("× 7", TextOf("Canvas/Icon/LifeText"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
    }

    [Fact]
    public void ARestingPlayerCountsDownUnlessPausedThenIsLost()
    {
        Load("Stage1-1");
        Fire();
        // Freezing the body keeps the player at rest, so the stop countdown runs.
        Body.constraints = RigidbodyConstraints2D.FreezeAll;
        var shown = new List<string>();
        // The loop ends once a life is lost, or after 400 frames.
        for (int frame = 0; frame < 400 && TextOf("Canvas/Icon/LifeText") == "× 10"; frame++)
        {
            Engine.Frame();
            string count = TextOf("Axis/Cannon/Canvas/StopCountText");
            // Keeps each new non-empty countdown value, giving the sequence 3, 2, 1, 0.
            if (count != "" && count != shown.LastOrDefault()) shown.Add(count);
            // At frame 100 the game stays paused for 100 frames, and the countdown text must not
            // change.
            if (frame != 100) continue;
            Press("PauseButton", "ActivePauseModal");
            Engine.Frames(100);
            Assert.Equal(count, TextOf("Axis/Cannon/Canvas/StopCountText"));
            Press("PauseButton", "ActivePauseModal");
        }
        Assert.Equal(new[] { "3", "2", "1", "0" }, shown);
        Assert.Equal("× 9", TextOf("Canvas/Icon/LifeText"));
    }

    [Fact]
    public void TheEleventhLossLoadsGameOver()
    {
        Load("Stage1-1");
        var director = Get<GameDirector>("GameDirector");
        // Ten losses bring life to × 0 while the stage stays loaded.
        for (int loss = 0; loss < 10; loss++) director.LifeDecrement();
        Property.isReward = true;
        Engine.Frame();
        Assert.Equal(("Stage1-1", "× 0"), (Scene, TextOf("Canvas/Icon/LifeText")));
        // The eleventh loss loads GameOver and clears isReward.
        director.LifeDecrement();
        Engine.Frame();
        Assert.Equal(("GameOver", false), (Scene, Property.isReward));
    }

    [Fact]
    public void FreeMovingKillerBoardAndCounterclockwiseAxis()
    {
        Load("Stage1-1");
        Vector3 killer = At("KillerBase/Killer"), board = At("MoveBoard");
        // With isFireTriggerMove cleared, each object moves without a shot being fired.
        Get<KillerController>("KillerBase/Killer").isFireTriggerMove = false;
        var mover = Get<MoveBoardController>("MoveBoard");
        mover.isFireTriggerMove = false;
        SetField(mover, "isMoveY", true);
        var rotator = Get<RotateController>("RotateAxis");
        rotator.isFireTriggerMove = false;
        SetField(rotator, "CounterclockwiseMove", true);
        Engine.Frames(10);
        // After 10 frames the killer has moved 2 left, the board has moved Sin(Time.time)*2 in y,
        // and the axis has turned 10 degrees counterclockwise.
        Near(killer + new Vector3(-2, 0, 0), At("KillerBase/Killer"));
        Near(board + new Vector3(0, Mathf.Sin(Time.time) * 2, 0), At("MoveBoard"));
        Assert.Equal(10f, Find("RotateAxis").transform.localEulerAngles.z, 2);
        Engine.Frames(68);
        // After 68 more frames the killer's x lies between 4 and 5.
        Assert.InRange(At("KillerBase/Killer").x, 4f, 5f);
    }

    [Fact]
    public void ClearUnlocksAUniformAndGotoNextShowsAnAdThenLeavesTheLastStage()
    {
        // Clears 1-2 and 1-3 with 3 stars each and recomputes the total, which unlocks uniform 2
        // on the Clear screen.
        DBAccess.UpdateClearInfo("1", "2", 3);
        DBAccess.UpdateClearInfo("1", "3", 3);
        DBAccess.UpdateTotalStar();
        Load("Stage5-20");
        Load("Clear");
        Assert.Equal(("uniform2", 2), (Get<UnityEngine.UI.Image>("Panel/UniformImage").sprite.name, DBAccess.SelectUnLockUniform()));

        // GotoNext resets fireCount, stops the BGM and sets isClose. From Stage5-20 the next frame
        // loads Title.
        Property.fireCount = 10;
        Find("NextButton").SendMessage("GotoNext");
        Assert.Equal((0, false, true), (Property.fireCount, Get<AudioSource>("BGM").isPlaying, Property.isClose));
        Engine.Frame();
        Assert.Equal("Title", Scene);
    }

    [Fact]
    public void AFailedAdIsRetriedAfterASecondOnceTheNetworkIsBack()
    {
        RewardBasedVideoAd ad = RewardBasedVideoAd.Instance;
        // The first load is made to fail, so Show finds no ad and grants no reward.
        ad.failNextLoad = true;
        Load("Title");
        int rewards = 0;
        ad.OnAdRewarded += (sender, reward) => rewards++;
        AdMobManager.instance.Show(() => { });
        Assert.Equal((0, false), (rewards, ad.IsLoaded()));
        Engine.Frames(45);
        // No ad loads while the network is unreachable. After reachability returns, 50 frames are
        // enough for a load.
        Application.internetReachability = NetworkReachability.NotReachable;
        Engine.Frames(100);
        Assert.False(ad.IsLoaded());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Engine.Frames(50);
        Assert.True(ad.IsLoaded());
    }

    [Fact]
    public void StageIdsThatAreNotNumbersMatchNoRow()
    {
        // A stage id that is not a number matches no row, so the injected text in the update
        // leaves every row in place.
        Assert.Throws<ArgumentOutOfRangeException>(() => DBAccess.SelectCurrentStageInfo("1 OR 1=1", "1"));
        Assert.Null(DBAccess.getNextStage("x", "1"));
        DBAccess.UpdateClearInfo("1; DELETE FROM StageMastar", "1", 3);
        Assert.Equal((0, 20), (StarsSaved, DBAccess.stageDetails(1).Count));
        // Leading zeros still parse: 01 and 03 give 1-4.
        Assert.Equal("1-4", DBAccess.getNextStage("01", "03"));
    }

    [Fact]
    public void SqliteDatabaseReadsEachTypeAndThrowsSqlitesError()
    {
        var db = new SqliteDatabase("cannondunk.db");
        // One row holding an integer, a real, text, a blob and a null, each read back as its own
        // type.
        DataRow row = db.ExecuteQuery("SELECT 2 AS i, 1.5 AS r, 'a' AS t, x'01' AS b, NULL AS n").Rows.Single();
        Assert.Equal((2, 1.5, "a", null), (row["i"], row["r"], row["t"], row["n"]));
        Assert.Equal(new byte[] { 1 }, row["b"]);
        // A statement that is not a query returns no rows.
        Assert.Empty(db.ExecuteQuery("UPDATE PlayerData SET StarTotalCount = 0").Rows);
        // Malformed SQL throws SqliteException carrying SQLite's own message.
        var error = Assert.Throws<SqliteException>(() => db.ExecuteQuery("SELEC 1"));
        Assert.Contains("syntax error", error.Message);
    }
}
