/*
 * Plays whole rounds with Space and the win panel's buttons through Start.Run. It checks when
 * video ads show, how the gap between ads shrinks, the doubled reward, the tutorial tips and the
 * pause and exit panels. Rounds repeats shot, wait and Confirm, Ads counts ad log lines, and
 * splitting the output at each show tells how many ads came before that point.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Start;

public class RoundTests {
    /// <summary>A straight full shot with Space into the near target, then Confirm on the win panel.</summary>
    static string Rounds (int count) => string.Concat (Enumerable.Repeat ("key Space\nwait 2.5\nclick Canvas/Win/Frame/ButtonConfirm\nwait 0.1\n", count));

    /// <summary>
    /// Counts plain video ads only; the rewarded ad logs "rewardedVideo", which this pattern does
    /// not match.
    /// </summary>
    static int Ads (string output) => Regex.Matches (output, "ad shown: video").Count;

    [Fact]
    public void AnAdShowsAfterSixConfirmedRoundsAndTheDoubleButtonBanksTwice () {
        // No ad shows in the first five confirms and one shows at the sixth, after which the saved
        // gap is 5. The seventh win is taken with ButtonMult, so the saved total must be the shown
        // total plus twice the win score.
        var (output, prefs) = Run (ToGame + Rounds (5) + "show\n" + Rounds (1) + "key Space\nwait 2.5\nshow\nclick Canvas/Win/Frame/ButtonMult\nwait 0.1\n");
        string [] s = Screens (output);
        Assert.Equal (0, Ads (output.Split ("> show") [0]));
        Assert.Equal (1, Ads (output));
        Assert.Equal ("5", prefs ["RoundsCountForAds"]);
        Assert.Contains ("ad shown: rewardedVideo", output);
        int total = int.Parse (Regex.Match (s [1], "TotalScore: text \"(\\d+)\"").Groups [1].Value);
        int won = int.Parse (Regex.Match (s [1], "Win/Frame/Score: text \"(\\d+)\"").Groups [1].Value);
        Assert.Equal ((total + 2 * won).ToString (), prefs ["TotalScore"]);
    }

    [Fact]
    public void TheAdGapShrinksByOneAfterEachAdDownToThree () {
        // Starting from a gap of 4, three rounds bring no ad and the fourth brings one. The gap
        // then drops to 3, so three more rounds bring the second ad. The saved gap stays at 3
        // rather than going to 2.
        var (output, prefs) = Run (ToGame + Rounds (3) + "show\n" + Rounds (1) + "show\n" + Rounds (3), "int RoundsCountForAds 4\n");
        string [] parts = output.Split ("> show");
        Assert.Equal (0, Ads (parts [0]));
        Assert.Equal (1, Ads (parts [0] + parts [1]));
        Assert.Equal (2, Ads (output));
        Assert.Equal ("3", prefs ["RoundsCountForAds"]);
    }

    [Fact]
    public void TheLaunchTipShowsOncePerSaveAndTheControlTipOnTheFirstLaunches () {
        // The first Space shows both tips, and they are gone 2.1 s later and after Confirm. The
        // next Space brings back only the control tip. The saved flags end as 0 for launch and 1
        // for control.
        var (output, prefs) = Run (ToGame + "key Space\nshow\nwait 2.1\nshow\nwait 0.5\nclick Canvas/Win/Frame/ButtonConfirm\nwait 0.1\nshow\nkey Space\nshow\n");
        string [] s = Screens (output);
        Assert.Contains ("Canvas/Tutorials/Tip_launch", s [0]);
        Assert.Contains ("Canvas/Tutorials/Tip_control", s [0]);
        Assert.DoesNotContain ("Canvas/Tutorials", s [1]);
        Assert.DoesNotContain ("Canvas/Tutorials", s [2]);
        Assert.Contains ("Canvas/Tutorials/Tip_control", s [3]);
        Assert.Equal ("0", prefs ["Tutorial_launch"]);
        Assert.Equal ("1", prefs ["Tutorial_control"]);
    }

    [Fact]
    public void PauseContinueRestartAndTheExitPanelWithClickSoundsAndTheFpsLabel () {
        var (output, _) = Run (ToGame + "click Canvas/Game/ButtonPause\nwait 1\nshow\nclick Canvas/Pause/ButtonContinue\nwait 0.1\nshow\n" +
            "click Canvas/Game/ButtonPause\nclick Canvas/Pause/ButtonRestart\nkey Escape\nshow\nclick Canvas/Exit/ButtonCancel\nkey Escape\n" +
            "click Canvas/Exit/ButtonConfirm\nwait 0.1\nshow\n");
        string [] s = Screens (output);
        Assert.Contains ("time 6.12, timeScale 0", s [0]);
        Assert.Contains ("Canvas/Pause/ButtonRestart", s [0]);
        Assert.Contains ("timeScale 1", s [1]);
        Assert.DoesNotContain ("Canvas/Pause", s [1]);
        Assert.Matches (@"gui: \d+\.\d ms \(\d+ fps\)", s [1]);
        // These counts run over the whole output, so they include anything ToGame itself logs.
        Assert.Equal (5, Regex.Matches (output, "scene loaded").Count);
        Assert.Contains ("timeScale 0", s [2]);
        Assert.Contains ("Canvas/Exit/ButtonCancel", s [2]);
        Assert.Contains ("scene MainMenu", s [3]);
        Assert.Equal (7, Regex.Matches (output, "sound Ui").Count);
    }
}
