/*
 * Drives the game through the example's Scene and its text commands, then checks the top screen,
 * the board and target cells, the saved progress and the ad status. Each test points PlayerPrefs
 * at a new temp file that does not exist yet, so every saved value starts at its default. Bits
 * reads a grid as a 64-bit mask, Cross gives the cells one touch flips, and Win uses both to find
 * and play a winning touch sequence. Log captures standard error, where Debug writes the ad
 * messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's jobs through the example's scene and commands, as the player gives them.
/// The game keeps its state in statics, so the tests run one at a time, each with its own store.</summary>
public class GameTests : IDisposable
{
    private const GameMode Mode = GameMode.GameMode_001;

    public GameTests()
    {
        // A new name per test, so progress from another test or a real run cannot leak in.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    }

    public void Dispose()
    {
        // File.Delete does not throw when no value was saved and the file was never created.
        File.Delete(PlayerPrefs.path);
    }

    [Fact]
    public void StartBuildsEveryScreenAndShowsTheMainMenu()
    {
        var scene = new Scene();

        // The first of the five panels, the main menu, is the only active one.
        Assert.Equal(new[] { true, false, false, false, false }, scene.panels.Select(panel => panel.gameObject.activeSelf));
        // 64 cells form an 8 by 8 grid, and 456 is the pass total shown in "1/456".
        Assert.Equal(64, scene.board.childCount);
        Assert.Equal(64, scene.target.childCount);
        Assert.Equal(456, scene.passes.childCount);
    }

    [Fact]
    public void BeginOpensThePassesUpToTheSavedOneScrolledToItWithAdsLoaded()
    {
        // With 229 saved, begin must open passes 1 to 229.
        GameData.CompletePoints(Mode, 229);
        var scene = new Scene();

        Assert.Null(scene.Do("begin"));

        Assert.IsType<SelPassUI>(scene.Top);
        Assert.Equal(Enumerable.Range(1, 229), scene.OpenPasses());
        // 229 of 456 is about half the list, so the scroll sits near the middle of the 1-to-0
        // range.
        Assert.InRange(scene.scroll.verticalNormalizedPosition, 0.45f, 0.55f);
        Assert.Equal("OnFullScreenVideoCached", scene.ads.information.text);
    }

    [Fact]
    public void AnOpenPassPlaysItsTargetTheSameEachTime()
    {
        var scene = Play(1);

        Assert.IsType<PlayUI>(scene.Top);
        Assert.Equal("1/456", scene.passText.text);
        // Bits 24, 32, 33 and 40 are cells (3,0), (4,0), (4,1) and (5,0), which is Cross(32), one
        // touch at row 4, column 0.
        ulong target = 1UL << 24 | 1UL << 32 | 1UL << 33 | 1UL << 40;
        Assert.Equal(target, Bits(scene.target));
        // Leaving and picking pass 1 again must rebuild the same target.
        scene.Do("back");
        scene.Do("pass 1");
        Assert.Equal(target, Bits(scene.target));
    }

    [Fact]
    public void ALockedPassCannotBePlayed()
    {
        var scene = new Scene();
        scene.Do("begin");

        Assert.Equal(new[] { 1 }, scene.OpenPasses());
        // The refusal comes back as a message, and the screen does not change.
        Assert.Equal("pass 2 is locked", scene.Do("pass 2"));
        Assert.IsType<SelPassUI>(scene.Top);
    }

    [Fact]
    public void TouchFlipsTheCellAndItsNeighboursAndMatchingTheTargetWins()
    {
        var scene = Play(1);

        // A corner touch has no cell above it or to its left, so only bits 0, 1 and 8 flip.
        scene.Do("touch 0 0");
        Assert.Equal(1UL << 0 | 1UL << 1 | 1UL << 8, Bits(scene.board));
        scene.Do("touch 3 3");
        Assert.Equal(1UL << 0 | 1UL << 1 | 1UL << 8 | 1UL << 27 | 1UL << 26 | 1UL << 28 | 1UL << 19 | 1UL << 35, Bits(scene.board));

        var target = Bits(scene.target);
        // Touching a target cell must leave the target as it was.
        scene.target.GetChild(0).GetComponent<BgGridCell>().TouchCellEvent();
        Assert.Equal(target, Bits(scene.target));

        // Win assumes a clear board, so the earlier touches are reset first.
        scene.Do("reset");
        Win(scene);
        Assert.IsType<ResultUI>(scene.Top);
    }

    [Fact]
    public void ResetClearsTheBoardAndBackGoesToTheLevelSelect()
    {
        var scene = Play(1);
        scene.Do("touch 2 2");

        scene.Do("reset");
        Assert.Equal(0UL, Bits(scene.board));
        Assert.Equal("1/456", scene.passText.text);

        scene.Do("back");
        Assert.IsType<SelPassUI>(scene.Top);
    }

    [Fact]
    public void HelpOpensOverTheBoardAndCloses()
    {
        var scene = Play(1);

        scene.Do("help");
        Assert.IsType<HelpUI>(scene.Top);
        // panels[2] is the help panel, opened on top of the play screen.
        Assert.True(scene.panels[2].gameObject.activeSelf);

        scene.Do("close");
        Assert.IsType<PlayUI>(scene.Top);
    }

    [Fact]
    public void AWinOpensTheNextPassForGoodAndTheResultButtonsWork()
    {
        var scene = Play(1);
        Win(scene);
        Assert.True(scene.next.activeSelf);
        // A win on pass 1 saves 2 as the furthest open pass.
        Assert.Equal(2, GameData.GetSavePassId(Mode));

        scene.Do("refresh");
        Assert.Equal("1/456", scene.passText.text);
        Assert.Equal(0UL, Bits(scene.board));
        Win(scene);
        scene.Do("next");
        Assert.Equal("2/456", scene.passText.text);
        Win(scene);
        scene.Do("back");
        Assert.IsType<SelPassUI>(scene.Top);

        // A new Scene reads the same file, so the three passes stay open.
        var restarted = new Scene();
        restarted.Do("begin");
        Assert.Equal(new[] { 1, 2, 3 }, restarted.OpenPasses());
    }

    [Fact]
    public void TheLastPassHidesNextAndProgressStaysWithinTheTotal()
    {
        GameData.CompletePoints(Mode, 456);
        var scene = Play(456);
        Win(scene);

        Assert.False(scene.next.activeSelf);
        // With no pass after 456, next is refused and the saved value does not go to 457.
        Assert.Equal("next is hidden", scene.Do("next"));
        Assert.Equal(456, GameData.GetSavePassId(Mode));
    }

    [Fact]
    public void ProgressIsNeverLoweredAndEachModeKeepsItsOwn()
    {
        Assert.Equal(1, GameData.GetSavePassId(Mode));
        Assert.True(GameData.CompletePoints(Mode, 5));
        // A lower value, or one past the 456 total, is refused and returns false.
        Assert.False(GameData.CompletePoints(Mode, 3));
        Assert.False(GameData.CompletePoints(Mode, 457));

        Assert.Equal(5, GameData.GetSavePassId(Mode));
        Assert.Equal(1, GameData.GetSavePassId(GameMode.GameMode_002));
    }

    [Fact]
    public void WinningPassTwoShowsTheInterstitialAndPassThreeTheVideo()
    {
        // Saving 3 keeps pass 3 open for the second win.
        GameData.CompletePoints(Mode, 3);
        var scene = Play(2);
        Assert.Contains("express OnAdShow", Log(() => Win(scene)));

        scene.Do("back");
        scene.Do("pass 3");
        Win(scene);
        Assert.Equal("fullScreenVideoAd close", scene.ads.information.text);
    }

    [Fact]
    public void NoAdAfterPassOneAndClosedAdsMustBeLoadedAgain()
    {
        var scene = Play(1);
        Assert.DoesNotContain("OnAdShow", Log(() => Win(scene)));
        Assert.Equal("OnFullScreenVideoCached", scene.ads.information.text);

        // After CloseAds the video shows a message instead, and an interstitial logs nothing.
        scene.ads.CloseAds();
        scene.ads.PalyAds(AdsType.AdsType_fullScreenVideoAd);
        Assert.Equal("请先加载广告", scene.ads.information.text);
        Assert.DoesNotContain("OnAdShow", Log(() => scene.ads.PalyAds(AdsType.AdsType_Intersititial)));
    }

    [Fact]
    public void TheSoundSettingIsOnByDefaultAndKept()
    {
        // 1 is the default when the store holds no sound value.
        Assert.Equal(1, GameData.GetSoundState());
        GameData.SetSoundState(2);
        Assert.Equal(2, GameData.GetSoundState());
    }

    private static Scene Play(int passId)
    {
        var scene = new Scene();
        scene.Do("begin");
        // A null reply means the pass opened and was not locked.
        Assert.Null(scene.Do("pass " + passId));
        return scene;
    }

    /// <summary>What the game logs while the action runs.</summary>
    private static string Log(Action action)
    {
        var log = new StringWriter();
        var error = Console.Error;
        Console.SetError(log);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally, so Debug output goes back to the real standard error even if
            // the action throws.
            Console.SetError(error);
        }
        return log.ToString();
    }

    /// <summary>A board as 64 bits, bit r * 8 + c set where the cell is dark.</summary>
    private static ulong Bits(Transform grid)
    {
        ulong bits = 0;
        for (int i = 0; i < grid.childCount; i++)
        {
            // Child i becomes bit i, so children are counted row by row, eight to a row.
            if (Scene.IsDark(grid.GetChild(i))) bits |= 1UL << i;
        }
        return bits;
    }

    /// <summary>The cells a touch at cell i flips: itself and its four neighbours.</summary>
    private static ulong Cross(int i)
    {
        ulong bits = 1UL << i;
        // Edge checks stop wrapping: for i = 8, bit 7 is the end of row 0, not a neighbour.
        if (i % 8 > 0) bits |= 1UL << (i - 1);
        if (i % 8 < 7) bits |= 1UL << (i + 1);
        if (i >= 8) bits |= 1UL << (i - 8);
        if (i < 56) bits |= 1UL << (i + 8);
        return bits;
    }

    /// <summary>Touches the cells that turn the clear board into the target: each first-row choice,
    /// then every cell under a cell that still differs, until one choice matches.</summary>
    private static void Win(Scene scene)
    {
        var target = Bits(scene.target);
        // Each of the 256 values picks which first-row cells to touch.
        for (int firstRow = 0; firstRow < 256; firstRow++)
        {
            var touches = new List<int>();
            ulong board = 0;
            for (int i = 0; i < 64; i++)
            {
                // Once the rows above are done, only a touch at cell i can still change cell i -
                // 8, so it is touched exactly when that cell differs. For the pass 1 target,
                // firstRow 0 leaves rows 0 to 2 clear, and cell 24 then differs, so the only touch
                // is 32.
                if (i < 8 ? (firstRow >> i & 1) == 1 : ((board ^ target) >> (i - 8) & 1) == 1)
                {
                    touches.Add(i);
                    board ^= Cross(i);
                }
            }
            // Only the bottom row can still differ, and then this first-row choice fails.
            if (board != target) continue;
            // Index i becomes row i / 8 and column i % 8, so 32 is sent as "touch 4 0".
            touches.ForEach(i => scene.Do("touch " + i / 8 + " " + i % 8));
            Assert.IsType<ResultUI>(scene.Top);
            return;
        }
        // Reached when none of the 256 first-row choices reaches the target.
        Assert.Fail("no touches match the target");
    }
}
