/*
 * Each test is one run of the game: Start.Run feeds a command script and a starting prefs text,
 * then the tests check what each "show" printed and the prefs saved at exit. Screens splits the
 * output at every "show", so s[0], s[1] and s[2] follow the order of those commands.
 */
using System.Linq;
using Xunit;
using static Start;

public class ShopTests {
    [Fact]
    public void TheShopBlocksAimingAndPicksOnlyUnlockedArrows () {
        // The first drag is made while the shop is open and before the first show. The second drag
        // comes after Close, with the same start point and offset.
        var (output, prefs) = Run (ToGame + "click Canvas/Pregame/ButtonShop\npress 360 640\nmove 0 -10\nrelease\nshow\n" +
            "click Canvas/Shop/List/Item2\nclick Canvas/Shop/List/Item1\nshow\nclick Canvas/Shop/ButtonClose\npress 360 640\nmove 0 -10\nshow\n",
            "int CurrentLevel 2\n");
        string [] s = Screens (output);
        Assert.DoesNotContain ("Canvas/Pregame/ButtonShop", s [0]);
        // The bow keeps zero angles, so the drag did not aim while the shop covered the game.
        Assert.Contains ("angles (0.00, 0.00, 0.00)", Line (s [0], "Bow"));
        Assert.Contains ("Canvas/Shop/List/Item1: button, interactable", s [0]);
        Assert.Contains ("Canvas/Shop/List/Item2: button, not interactable", s [0]);
        // With CurrentLevel 2, Item2 is labelled "Level 3" and stays locked.
        Assert.Contains ("Canvas/Shop/List/Item2/Level: text \"Level 3\"", s [0]);
        Assert.Contains ("RGBA(0.00, 0.00, 0.00, 1.00)", Line (s [0], "Canvas/Shop/List/Item2/Bg"));
        // Clicking the locked Item2 only logs this line, so Item1 is the arrow that gets picked.
        Assert.Contains ("button Canvas/Shop/List/Item2 is not interactable", output);
        Assert.Contains ("Canvas/Shop/List/Item1/Bg_select", s [1]);
        Assert.DoesNotContain ("Canvas/Shop/List/Item0/Bg_select", s [1]);
        Assert.Contains ("Canvas/Game/ArrowIcon: image icon1", s [1]);
        Assert.Contains ("Bow/ArrowRoot/Arrow/Weapon1(Clone)", s [1]);
        Assert.DoesNotContain ("Weapon0", s [1]);
        Assert.DoesNotContain ("Canvas/Shop", s [2]);
        // The same 10-pixel upward drag now tilts the bow by -5 degrees, which prints wrapped into
        // 0 to 360 as 355.
        Assert.Contains ("angles (355.00, 0.00, 0.00)", Line (s [2], "Bow"));
        Assert.Equal ("1", prefs ["PickedArrow"]);
    }

    [Fact]
    public void UpgradesCostTheirPriceApplyAtOnceAndStopAtMax () {
        // TotalScore 120 pays for four upgrades: Force twice, then Aiming and Earnings.
        var (output, prefs) = Run (ToGame + "show\nclick Canvas/Pregame/Upgrades/ButtonForce\nclick Canvas/Pregame/Upgrades/ButtonForce\n" +
            "click Canvas/Pregame/Upgrades/ButtonAiming\nclick Canvas/Pregame/Upgrades/ButtonEarnings\nshow\n", "int TotalScore 120\n");
        string [] s = Screens (output);
        Assert.Contains ("Canvas/Pregame/Upgrades/ButtonForce: button, interactable", s [0]);
        Assert.Contains ("Canvas/Pregame/Upgrades/ButtonForce/Lvl: text \"1\"", s [0]);
        Assert.Contains ("Canvas/Pregame/Upgrades/ButtonForce/Cost: text \"20\"", s [0]);
        Assert.Contains ("new force: 650", output);
        Assert.Contains ("new force: 800", output);
        Assert.Contains ("Canvas/Pregame/Upgrades/ButtonForce: button, not interactable", s [1]);
        // The stored level is one below the shown Lvl text: UpgradeForce 2 shows "3", which is max
        // here, so Force's cost reads "max".
        Assert.Contains ("Canvas/Pregame/Upgrades/ButtonForce/Lvl: text \"3\"", s [1]);
        Assert.Contains ("Canvas/Pregame/Upgrades/ButtonForce/Cost: text \"max\"", s [1]);
        Assert.Contains ("Canvas/Pregame/Upgrades/ButtonAiming: button, not interactable", s [1]);
        Assert.Contains ("Canvas/Pregame/Upgrades/ButtonEarnings/Cost: text \"50\"", s [1]);
        // Spending 110 of 120 leaves 10, and the game screen shows that balance.
        Assert.Contains ("Canvas/Game/TotalScore: text \"10\"", s [1]);
        Assert.Equal (new [] { "10", "2", "1", "1" },
            new [] { prefs ["TotalScore"], prefs ["UpgradeForce"], prefs ["UpgradeAiming"], prefs ["UpgradeEarnings"] });
    }

    [Fact]
    public void ResetSetsProgressBackToItsStart () {
        var (_, prefs) = Run (ToGame + "click Canvas/Pregame/ButtonReset\n",
            "int CurrentLevel 3\nint TotalScore 70\nint PickedArrow 2\nint HighDist 9\nint UpgradeForce 2\nint UpgradeAiming 1\n" +
            "int UpgradeEarnings 2\nint Tutorial_launch 0\nint Tutorial_control 0\nint RoundsCountForAds 3\n");
        // Reset does not zero everything: both tutorial flags become 3 and RoundsCountForAds
        // becomes 6. The expected values pair up with the keys in order.
        Assert.Equal (new [] { "1", "0", "0", "0", "0", "0", "0", "3", "3", "6" },
            new [] { "CurrentLevel", "TotalScore", "PickedArrow", "HighDist", "UpgradeForce", "UpgradeAiming", "UpgradeEarnings",
                "Tutorial_launch", "Tutorial_control", "RoundsCountForAds" }.Select (k => prefs [k]));
    }
}
