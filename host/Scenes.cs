using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The three scenes of the build, with the objects the scripts look up or bind, blank art and the
/// data assets.
/// </summary>
static class Scenes {
    public static void Register () {
        SceneManager.Register ("Logo", Logo);
        SceneManager.Register ("MainMenu", MainMenu);
        SceneManager.Register ("Game", Game);
    }

    static T [] Table<T> (string name, int count, System.Action<T, int> fill) where T : ScriptableObject, new () {
        var table = new T [count];
        for (int i = 0; i < count; i++) table [i] = Data<T> (name + i, d => fill (d, i));
        return table;
    }

    /// <summary>The splash, and the objects that last the whole session.</summary>
    static void Logo () {
        GameObject logo = Obj ("Logo");
        logo.AddComponent<SpriteRenderer> ().sprite = Blank ("logo");
        logo.AddComponent<LogoMenu> ();
        Obj ("BgLogo").AddComponent<SpriteRenderer> ().sprite = Blank ("bg_logo");

        int [] costs = { 0, 20, 50 };
        Obj ("UpgradesDatabase").AddComponent<UpgradesDatabase> ()
            .Set ("upgrades_force", Table<UpgradeForce> ("force", costs.Length, (u, i) => {
                u.cost = costs [i];
                u.force = 500 + 150 * i;
            }))
            .Set ("upgrades_aiming", Table<UpgradeAiming> ("aiming", costs.Length, (u, i) => {
                u.cost = costs [i];
                u.rotate_range = 3 - i;
                u.rotate_speed = 2 - 0.5f * i;
            }))
            .Set ("upgrades_earnings", Table<UpgradeEarnings> ("earnings", costs.Length, (u, i) => {
                u.cost = costs [i];
                u.score_per_hour = 10 << i;
            }));
        Obj ("OfflineEarning").AddComponent<OfflineEarning> ();
        Obj ("AdsController").AddComponent<AdsController> ();
    }

    /// <summary>The UI sound and the launch and stuck sounds, each a source of its own.</summary>
    static void Audio () {
        GameObject g = Obj ("AudioController");
        g.AddComponent<AudioController> ()
            .Set ("audio_source_ui", Obj ("Ui", g.transform).AddComponent<AudioSource> ())
            .Set ("audio_source_arrow_launch", Obj ("Launch", g.transform).AddComponent<AudioSource> ())
            .Set ("audio_source_arrow_stucked", Obj ("Stuck", g.transform).AddComponent<AudioSource> ());
    }

    static void MainMenu () {
        Audio ();
        MainMenuController menu = Obj ("MainMenuController").AddComponent<MainMenuController> ();
        Transform canvas = Obj ("Canvas").transform;
        Button ("ButtonPlay", canvas, menu.StartGame);

        GameObject earnings = Obj ("Earnings", canvas, false);
        Transform frame = Obj ("Frame", earnings.transform).transform;
        Transform earned = Obj ("Earnings", frame).transform;
        Text ("Score", earned);
        Image ("Effect", Obj ("Bg", earned).transform);
        Button ("ButtonClose", frame, () => earnings.SetActive (false));

        GameObject exit = Obj ("Exit", canvas, false);
        Button ("ButtonConfirm", exit.transform, menu.ConfirmExit);
        Button ("ButtonCancel", exit.transform, menu.CancelExit);

        menu.Set ("panel_earnings", earnings).Set ("panel_exit", exit).Set ("score_effect", Prefab ("ScoreEffect"));
    }

    static void Game () {
        Audio ();
        Obj ("FPSCounter").AddComponent<FPSCounter> ();
        Obj ("PlayerControl").AddComponent<PlayerControl> ();

        Sprite [] icons = { Blank ("icon0"), Blank ("icon1"), Blank ("icon2") };
        ArrowData [] arrows = Table<ArrowData> ("arrow", icons.Length, (a, i) => {
            a.icon = icons [i];
            a.weapon = Prefab ("Weapon" + i);
        });
        Obj ("ArrowDatabase").AddComponent<ArrowDatabase> ().Set ("arrow_data", arrows);

        // The bow holds the swaying arrow root, which holds the arrow: its model, then its weapon.
        GameObject bow = Obj ("Bow", new Vector3 (0, 1.5f, 0));
        bow.AddComponent<SpriteRenderer> ().sprite = Blank ("bow");
        Transform root = Obj ("ArrowRoot", bow.transform).transform;
        GameObject arrow = Obj ("Arrow", root);
        arrow.AddComponent<Rigidbody> ();
        arrow.AddComponent<BoxCollider> ().size = new Vector3 (0.2f, 0.2f, 0.2f);
        Obj ("Model", arrow.transform).AddComponent<SpriteRenderer> ().sprite = Blank ("arrow");
        Obj ("Weapon", arrow.transform).AddComponent<SpriteRenderer> ();
        BowLauncher launcher = bow.AddComponent<BowLauncher> ()
            .Set ("arrow", arrow.AddComponent<Arrow> ()).Set ("arrow_pos", arrow.transform).Set ("arrow_root", root)
            .Set ("force_range", 0.5f);

        GameObject cam = Obj ("Main Camera", new Vector3 (0, 3, -5));
        cam.AddComponent<Camera> ();
        cam.AddComponent<CameraFollow> ().Set ("follow_speed", 0.1f).Set ("init_offs", new Vector3 (0, 1.5f, -5))
            .Set ("back_limit", Obj ("BackLimit", new Vector3 (0, 0, -10)).transform);

        Obj ("Ground", new Vector3 (0, -0.5f, 50)).AddComponent<BoxCollider> ().size = new Vector3 (40, 1, 120);
        // Each target stands on the ground, farther and taller than the one before.
        foreach (TargetData.TargetType type in new [] { TargetData.TargetType.Low, TargetData.TargetType.Avg, TargetData.TargetType.High }) {
            int i = (int) type;
            GameObject target = Obj ("Target" + type, new Vector3 (0, 0, 4 + 3 * i));
            target.AddComponent<Target> ().Set ("data", Data<TargetData> ("target" + type, d => {
                d.type = type;
                d.sprite = Blank ("target" + type);
            }));
            GameObject board = Obj ("Board", new Vector3 (0, 0.5f + 0.5f * i, 0), target.transform);
            board.AddComponent<SpriteRenderer> ();
            board.AddComponent<BoxCollider> ().size = new Vector3 (1.5f, 1 + i, 0.2f);
        }

        int [] distances = { 3, 5, 9 };
        GameController controller = Obj ("GameController").AddComponent<GameController> ()
            .Set ("max_levels", distances.Length)
            .Set ("level_data", Table<LevelData> ("level", distances.Length, (l, i) => {
                l.target_distance = distances [i];
                l.given_arrow_data = arrows [i];
            }))
            .Set ("launcher", launcher).Set ("score_effect", Prefab ("ScoreEffect"));

        GameMenuController menu = Obj ("GameMenuController").AddComponent<GameMenuController> ();
        UIController ui = Obj ("UIController").AddComponent<UIController> ();
        Transform canvas = Obj ("Canvas").transform;

        Transform game = Obj ("Game", canvas).transform;
        Button ("ButtonPause", game, menu.OnButtonPause);
        Text total = Text ("TotalScore", game);
        Image power = Image ("PowerBar", game);
        Image current = Image ("ArrowIcon", game);

        Transform progress = Obj ("Progress", canvas).transform;
        Text ("Level", progress);
        Obj ("Start_point", new Vector3 (100, 1200, 0), progress);
        Obj ("Finish_point", new Vector3 (620, 1200, 0), progress);
        Text ("Text", Obj ("Img_current_dist", progress).transform);
        Text ("Text", Obj ("Img_high_dist", progress).transform);
        Text ("Target_score", progress);

        GameObject pregame = Obj ("Pregame", canvas);
        Button shop_button = Button ("ButtonShop", pregame.transform, () => menu.SetShowPanelShop (true));
        Transform upgrades = Obj ("Upgrades", pregame.transform).transform;
        Button [] upgrade_buttons = {
            Button ("ButtonForce", upgrades, ui.UpgradeForce),
            Button ("ButtonAiming", upgrades, ui.UpgradeAiming),
            Button ("ButtonEarnings", upgrades, ui.UpgradeEarnings)
        };
        foreach (Button b in upgrade_buttons) {
            Text ("Lvl", b.transform);
            Text ("Cost", b.transform);
        }
        Button ("ButtonReset", pregame.transform, controller.ClearPlayerData);

        GameObject shop = Obj ("Shop", canvas, false);
        Transform list = Obj ("List", shop.transform).transform;
        for (int i = 0; i < arrows.Length; i++) {
            Transform item = Button ("Item" + i, list).transform;
            Image ("Icon", item);
            Text ("Level", item);
            Image ("Bg", item);
            Image ("Bg_select", item, false);
        }
        Button ("ButtonClose", shop.transform, () => menu.SetShowPanelShop (false));

        GameObject table = Obj ("ScoreTable", canvas, false);
        Image ("Image", table.transform);
        Text ("Score", table.transform);
        Image ("Sign", table.transform, false);
        Text ("Mult", table.transform).gameObject.SetActive (false);

        Transform tips = Obj ("Tutorials", canvas).transform;
        Text ("Tip_launch", tips, "Hold to draw, release to shoot").gameObject.SetActive (false);
        Text ("Tip_control", tips, "Swipe to steer the arrow").gameObject.SetActive (false);

        GameObject new_weapon = Obj ("NewWeapon", canvas, false);
        Transform weapon_frame = Obj ("Frame", new_weapon.transform).transform;
        Transform weapon = Obj ("Weapon", weapon_frame).transform;
        Image ("Icon_weapon", weapon);
        Image ("Effect", Obj ("Bg", weapon).transform);
        Button ("ButtonEquip", weapon_frame, ui.OnEquipNewWeapon);
        Button ("ButtonClose", weapon_frame, ui.OnCloseWeaponPanel, () => new_weapon.SetActive (false));

        GameObject win = Obj ("Win", canvas, false);
        Transform win_frame = Obj ("Frame", win.transform).transform;
        Text ("Score", win_frame);
        Button ("ButtonMult", win_frame, menu.MultedScoreEndRound);
        Button ("ButtonConfirm", win_frame, menu.ConfirmScoreEndRound);

        GameObject pause = Obj ("Pause", canvas, false);
        Button ("ButtonContinue", pause.transform, menu.OnButtonContinue);
        Button ("ButtonRestart", pause.transform, menu.OnButtonRestart);
        Button ("ButtonMenu", pause.transform, () => menu.OnButtonMenu ());

        GameObject exit = Obj ("Exit", canvas, false);
        Button ("ButtonConfirm", exit.transform, menu.ConfirmExit);
        Button ("ButtonCancel", exit.transform, menu.CancelExit);

        menu.Set ("panel_game", game.gameObject).Set ("panel_pause", pause).Set ("panel_win", win).Set ("panel_exit", exit)
            .Set ("panel_shop_arrows", shop).Set ("panel_upgrades", upgrades.gameObject).Set ("panel_pregame", pregame)
            .Set ("button_open_shop", shop_button);
        ui.Set ("panel_game", game).Set ("panel_progress", progress).Set ("panel_upgrades", upgrades)
            .Set ("panel_new_weapon", new_weapon.transform).Set ("panel_tutorials", tips)
            .Set ("img_launch_power", power).Set ("score_table", table).Set ("text_total_score", total)
            .Set ("test_img_cur_arrow", current).Set ("arrow_list_root", list)
            .Set ("upgrade_force_button", upgrade_buttons [0]).Set ("upgrade_aiming_button", upgrade_buttons [1])
            .Set ("upgrade_earnings_button", upgrade_buttons [2]);
    }
}
