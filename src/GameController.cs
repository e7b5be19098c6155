/*
 * Runs one round on the current level. It loads the level, total score, best distance and picked
 * arrow from PlayerPrefs and pushes them to the UI. Once the launcher reports a launch, it tracks
 * the arrow's straight-line distance every frame. On landing it records a new best, shows the
 * score and advances the level if the target distance was reached, then ends the round through the
 * menu controller. The score joins the total only when the menu controller later confirms the
 * round with an extra multiplier.
 */
using UnityEngine;

using Singleton;

public class GameController : Singleton<GameController> {
    [SerializeField]
    private int max_levels = 3;
    [SerializeField]
    private float mult_dist_score = 1f;

    [SerializeField]
    private LevelData[] level_data;
    private int cur_lvl;

    public int total_score;
    private int current_dist, high_cur_dist;

    public bool can_control = true;
    [SerializeField]
    private BowLauncher launcher;
    [SerializeField]
    private GameObject score_effect;

    private Transform current_arrow;
    private Vector3 init_arrow_pos;
    private bool is_launched;
    public bool is_gameover;

    private void Start () {
        launcher.ArrowLaunchedEvent += OnArrowLaunched;
        cur_lvl = PlayerPrefs.GetInt ("CurrentLevel", 1);
        // Saved levels past the last are held at max_levels - 1, so 3 with a cap of 3 becomes 2;
        // level_data must have an entry at that index.
        if (cur_lvl >= max_levels) {
            cur_lvl = max_levels - 1;
        }
        int ind_pick = PlayerPrefs.GetInt ("PickedArrow", 0);
        total_score = PlayerPrefs.GetInt ("TotalScore", 0);
        high_cur_dist = PlayerPrefs.GetInt ("HighDist", 0);
        UIController.Instance.UpdateLevel (cur_lvl);
        UIController.Instance.UpdateTotalScore (total_score);
        UIController.Instance.UpdateProgressInfo (0, high_cur_dist, level_data [cur_lvl].target_distance);
        UIController.Instance.UpdateUpgradesInfo (total_score);

        ShowTipLaunch ();

        print ("cur level: " + cur_lvl);

        UIController.Instance.PickArrowItem (ind_pick);
    }

    private void Update () {
        if (is_launched) {
            UpdatePassedDistance ();
        }
    }

    private void ShowTipLaunch () {
        // The launch tip shows once, because any positive count is replaced by 0 after the first
        // showing; the control tip instead counts down.
        int tip = PlayerPrefs.GetInt ("Tutorial_launch", 3);
        if (tip > 0) {
            UIController.Instance.ShowTipLaunch ();
            PlayerPrefs.SetInt ("Tutorial_launch", 0);
        }
    }

    private void ShowTipControl () {
        // The control tip shows on up to three launches, and the saved count drops by one each
        // time.
        int tip = PlayerPrefs.GetInt ("Tutorial_control", 3);
        if (tip > 0) {
            UIController.Instance.ShowTipControl ();
            PlayerPrefs.SetInt ("Tutorial_control", tip - 1);
        }
    }

    public void SetArrowView (int index) {
        ArrowData _data = level_data [index].given_arrow_data;
        UIController.Instance.UpdateTestImgArrow (_data.icon);
        launcher.InitArrow (_data.weapon);
    }

    public void OnArrowLaunched (Transform arrow) {
        is_launched = true;
        current_arrow = arrow;
        init_arrow_pos = arrow.position;
        // Subscribing here and unsubscribing in OnArrowLanded keeps one handler per launch.
        current_arrow.GetComponent<Arrow> ().ArrowLandedEvent += OnArrowLanded;
        GameMenuController.Instance.SetShowPregamePanel (false);
        AudioController.Instance.PlayArrowLaunchedSound ();

        ShowTipControl ();
    }

    private void OnArrowLanded (float mult) {
        is_launched = false;
        current_arrow.GetComponent<Arrow> ().ArrowLandedEvent -= OnArrowLanded;
        // The landing multiplier is kept in mult_dist_score so OnConfirmRoundEnd can reuse it.
        mult_dist_score = mult;

        bool is_new_best = false;
        if (current_dist > high_cur_dist) {
            print ("new best");
            is_new_best = true;
            high_cur_dist = current_dist;
            PlayerPrefs.SetInt ("HighDist", high_cur_dist);
            UIController.Instance.UpdateProgressInfo (current_dist, high_cur_dist, level_data [cur_lvl].target_distance);
        }

        // The cast truncates the multiplier for display, so 1.5 shows as 1 while scoring still
        // uses 1.5.
        UIController.Instance.ShowScoreTable (current_arrow.position, current_dist, (int) mult_dist_score, is_new_best);

        AudioController.Instance.PlayArrowStuckedSound ();

        GameObject effect = Instantiate (score_effect, current_arrow.position, Quaternion.identity);
        Destroy (effect, 2f);

        CheckLevelPass ();
        // The score sent to the win panel is distance times multiplier, truncated: 40 units at 1.5
        // gives 60.
        SetRoundEnd ((int) (current_dist * mult_dist_score));
    }

    private void CheckLevelPass () {
        // The level advances only when the landing distance meets the target; the new value is
        // saved and takes effect at the next Start.
        if (current_dist >= level_data [cur_lvl].target_distance) {
            print ("new level");
            UIController.Instance.ShowNewWeapon (cur_lvl);
            cur_lvl++;
            PlayerPrefs.SetInt ("CurrentLevel", cur_lvl);
        }
        UIController.Instance.UpdateArrowListShop ();
    }

    public void UpdatePassedDistance () {
        // Straight-line distance from the launch point, truncated to whole units, recomputed every
        // frame.
        current_dist = (int) Vector3.Distance (current_arrow.position, init_arrow_pos);
        UIController.Instance.UpdateProgressInfo (current_dist, high_cur_dist, level_data [cur_lvl].target_distance);
    }

    public void OnConfirmRoundEnd (float add_mult) {
        // add_mult is 1 for a plain confirm and 2 after a finished rewarded ad, so 40 units at 1.5
        // with 2 adds 120.
        total_score += (int) (current_dist * mult_dist_score * add_mult);
        PlayerPrefs.SetInt ("TotalScore", total_score);
        UIController.Instance.UpdateTotalScore (total_score);
        UIController.Instance.UpdateUpgradesInfo (total_score);
    }

    public void SetRoundEnd (int score) {
        // is_gameover makes this run once per scene load; later calls are ignored.
        if (is_gameover) return;
        is_gameover = true;
        print ("round end");
        can_control = false;
        GameMenuController.Instance.OnWin (score);
    }

    public void OnUpgradeForce (int ind) {
        launcher.InitForceSpeed (ind);
    }

    public void OnUpgradeAiming (int ind) {
        launcher.InitAiming (ind);
    }

    /// <summary>
    /// Restores the default values of the saved progress keys and the ad threshold.
    /// </summary>
    public void ClearPlayerData () {
        PlayerPrefs.SetInt ("CurrentLevel", 1);
        PlayerPrefs.SetInt ("TotalScore", 0);
        PlayerPrefs.SetInt ("PickedArrow", 0);
        PlayerPrefs.SetInt ("HighDist", 0);
        PlayerPrefs.SetInt ("UpgradeForce", 0);
        PlayerPrefs.SetInt ("UpgradeAiming", 0);
        PlayerPrefs.SetInt ("UpgradeEarnings", 0);
        PlayerPrefs.SetString ("LastLaunchAppTime", "0");
        PlayerPrefs.SetInt ("Tutorial_launch", 3);
        PlayerPrefs.SetInt ("Tutorial_control", 3);
        AdsController.Instance.RestoreRoundsForAds();
    }

    private void OnApplicationQuit () {
        print ("app quit");
    }
}
