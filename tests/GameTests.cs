using System.Linq;
using Xunit;
using static Start;

public class GameTests {
    const string Up = "move 0 -10\n";

    [Fact]
    public void AimTurnsTheBowWithinItsLimitsAndPressesOutsideTheMiddleAreIgnored () {
        // One drag step of 0, -10 between a press and a release; four of them after a press in the
        // middle take the bow from 0 to 340 on x, that is 20 degrees of pitch.
        var (output, _) = Run (ToGame + "press 10 640\nshow\nrelease\npress 360 640\n" + string.Concat (Enumerable.Repeat (Up, 4)) +
            "show\n" + string.Concat (Enumerable.Repeat (Up + "move 10 0\n", 16)) + "show\nrelease\nwait 1\nshow\n");
        string [] s = Screens (output);
        Assert.Contains ("fill 1.00", Line (s [0], "Canvas/Game/PowerBar"));
        Assert.Contains ("angles (0.00, 0.00, 0.00)", Line (s [0], "Bow"));
        Assert.Contains ("angles (340.00, 0.00, 0.00)", Line (s [1], "Bow"));
        Assert.Contains ("angles (285.00, 285.00, 0.00)", Line (s [2], "Bow"));
        Assert.Contains ("arrow GetLaunched", output);
        // The arrow sways around the aim, not on it.
        Assert.DoesNotContain ("angles (285.00, 285.00", Line (s [2], "Bow/ArrowRoot/Arrow/Model"));
    }

    [Fact]
    public void FullDrawHitsTheMiddleTargetPassesTheLevelAndConfirmBanksTheScore () {
        // Four up steps and a 3.76 s hold give a fill of 0.99. The arrow sticks with Best 7 at x3,
        // so the win score is 7 × 3 = 21. After Equip and Confirm the saved prefs hold 21, level
        // 2, arrow 1 and best distance 7.
        var (output, prefs) = Run (ToGame + "press 360 640\n" + string.Concat (Enumerable.Repeat (Up, 4)) + "wait 3.76\nshow\nrelease\nwait 0.1\nshow\n" +
            "wait 4\nshow\nclick Canvas/NewWeapon/Frame/ButtonEquip\nclick Canvas/Win/Frame/ButtonConfirm\nwait 0.1\nshow\n");
        string [] s = Screens (output);
        Assert.Contains ("fill 0.99", Line (s [0], "Canvas/Game/PowerBar"));
        Assert.Contains ("sound Launch", output);
        Assert.DoesNotContain ("Canvas/Pregame", s [1]);
        Assert.Contains ("Canvas/Tutorials/Tip_control", s [1]);
        Assert.StartsWith ("Arrow/Model", Line (s [1], "Arrow/Model"));
        Assert.Contains ("sound Stuck", output);
        Assert.Contains ("Canvas/ScoreTable/Score: text \"Best\\n7\"", s [2]);
        Assert.Contains ("Canvas/ScoreTable/Mult: text \"x3\"", s [2]);
        Assert.Contains ("Canvas/Win/Frame/Score: text \"21\"", s [2]);
        Assert.Contains ("Canvas/NewWeapon/Frame/Weapon/Icon_weapon: image icon1", s [2]);
        Assert.Contains ("Canvas/Progress/Level: text \"LVL 2\"", s [3]);
        Assert.Contains ("Canvas/Game/TotalScore: text \"21\"", s [3]);
        Assert.Contains ("Bow/ArrowRoot/Arrow/Weapon1(Clone)", s [3]);
        Assert.Equal (new [] { "21", "2", "1", "7" }, new [] { prefs ["TotalScore"], prefs ["CurrentLevel"], prefs ["PickedArrow"], prefs ["HighDist"] });
    }

    [Fact]
    public void WeakDrawLaunchesNothingAGroundHitScoresOnceAndTheTopTargetFiveTimes () {
        // The first press is released at once, so the arrow stays on the bow. The 0.6 s draw hits
        // the Ground with no multiplier. After Confirm, eight up steps and a 2.04 s hold reach the
        // Board at x5.
        var (output, prefs) = Run (ToGame + "wait 1.84\npress 360 640\nrelease\nshow\npress 360 640\nwait 0.6\nrelease\nwait 3\nshow\n" +
            "click Canvas/Win/Frame/ButtonConfirm\nwait 0.1\npress 360 640\n" + string.Concat (Enumerable.Repeat (Up, 8)) + "wait 2.04\nrelease\nwait 4\nshow\n");
        string [] s = Screens (output);
        Assert.Contains ("Bow/ArrowRoot/Arrow/Model", s [0]);
        Assert.Contains ("arrow col: Ground", output);
        Assert.DoesNotContain ("Canvas/ScoreTable/Mult", s [1]);
        string ground = Line (s [1], "Canvas/Win/Frame/Score");
        Assert.Contains ("Canvas/ScoreTable/Mult: text \"x5\"", s [2]);
        Assert.Contains ("arrow col: Board", output);
        Assert.Equal ("2", prefs ["CurrentLevel"]);
        // The x5 round is never confirmed, so the saved total must equal the ground round's win
        // score alone.
        Assert.EndsWith ("\"" + prefs ["TotalScore"] + "\"", ground);
    }
}
