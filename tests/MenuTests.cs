/*
 * Drives the splash, the main menu, the exit panel and offline earnings through Start.Run, and
 * checks the dumps and the prefs saved at the end. Some runs are seeded with prefs given as lines
 * of type, key and value.
 */
using Xunit;
using static Start;

public class MenuTests {
    [Fact]
    public void SplashFadesInTheLogoThenOpensTheMainMenu () {
        var (output, _) = Run ("wait 2\nshow\nwait 4\nshow\n");
        string [] s = Screens (output);
        Assert.Contains ("scene Logo", s [0]);
        // Two seconds in, the logo is still fading, so its alpha must lie between 0.1 and 1.
        Assert.Matches (@"^Logo: sprite logo RGBA\(1\.00, 1\.00, 1\.00, 0\.[1-9]", Line (s [0], "Logo"));
        Assert.Matches (@"RGBA\(0\.9\d, 0\.9\d, 0\.9\d, 1\.00\)", Line (s [0], "BgLogo"));
        Assert.Contains ("scene MainMenu", s [1]);
        Assert.Contains ("Canvas/ButtonPlay: button, interactable", s [1]);
        Assert.DoesNotContain ("Earnings", s [1]);
    }

    [Fact]
    public void EscapeStopsTimeCancelResumesAndConfirmQuitsSavingTheQuitTime () {
        var (output, prefs) = Run ("wait 6\nkey Escape\nwait 1\nshow\nclick Canvas/Exit/ButtonCancel\nwait 1\nshow\n" +
            "key Escape\nclick Canvas/Exit/ButtonConfirm\nshow\n");
        string [] s = Screens (output);
        Assert.Contains ("time 6.02, timeScale 0", s [0]);
        Assert.Contains ("Canvas/Exit/ButtonConfirm", s [0]);
        Assert.Contains ("timeScale 1", s [1]);
        Assert.DoesNotContain ("Canvas/Exit", s [1]);
        // The app has quit before the last show, so only two dumps are printed.
        Assert.Equal (2, s.Length);
        Assert.Contains ("app quit", output);
        // A tick is 100 ns, so 600,000,000 ticks is 60 s: the saved quit time must fall within the
        // last minute.
        Assert.InRange (long.Parse (prefs ["LastLaunchAppTime"]), System.DateTime.Now.Ticks - 600_000_000, System.DateTime.Now.Ticks);
    }

    [Fact]
    public void OfflineEarningsCreditTheHoursAwayAtTheEarningsLevelOncePerRun () {
        // 36,000,000,000 ticks is one hour, so the last launch was two hours ago. The panel must
        // show 40 at earnings level 1, and 5 + 40 = 45 is saved. Going to the game and back brings
        // no second panel.
        string prefs = "int TotalScore 5\nint UpgradeEarnings 1\nstring LastLaunchAppTime " + TicksAgo (2 * 36_000_000_000L) + "\n";
        var (output, saved) = Run ("wait 6.6\nshow\nclick Canvas/Earnings/Frame/ButtonClose\nclick Canvas/ButtonPlay\n" +
            "click Canvas/Game/ButtonPause\nclick Canvas/Pause/ButtonMenu\nwait 1\nshow\n", prefs);
        string [] s = Screens (output);
        Assert.Contains ("Canvas/Earnings/Frame/Earnings/Score: text \"40\"", s [0]);
        Assert.DoesNotContain ("angles (0.00, 0.00, 0.00)", Line (s [0], "Canvas/Earnings/Frame/Earnings/Bg/Effect"));
        Assert.DoesNotContain ("Earnings", s [1]);
        Assert.Equal ("45", saved ["TotalScore"]);
    }

    [Fact]
    public void EarningsOutsideOneTo99998AreNeitherShownNorCredited () {
        // A last launch at tick 0 is far outside the allowed range of hours, so no panel shows and
        // TotalScore stays 5.
        var (output, saved) = Run ("wait 7\nshow\n", "int TotalScore 5\nstring LastLaunchAppTime 0\n");
        Assert.DoesNotContain ("Earnings", Screens (output) [0]);
        Assert.Equal ("5", saved ["TotalScore"]);
    }
}
