/*
 * Drives the in-game UI: progress bar, launch power fill, floating score table, arrow shop,
 * new-weapon message, upgrade buttons and timed tutorial tips. Saved PlayerPrefs values decide
 * what the shop and upgrade buttons show: CurrentLevel, PickedArrow, TotalScore and the three
 * upgrade indices. Buying an upgrade takes its cost from GameController.total_score, saves the new
 * total, and refreshes the buttons and the score text. Picking an arrow saves the choice and,
 * unless the game is over, tells GameController to change the arrow view. Two panels spin their
 * background effect each frame while their flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIController : Singleton<UIController>
{
    [SerializeField] private Transform panel_game;              // game UI
    [SerializeField] private Transform panel_progress;          // progress game process
    [SerializeField] private Transform panel_upgrades;          // upgrades shop
    [SerializeField] private Transform panel_new_weapon;        // got new weapon msg
    [SerializeField] private Transform panel_tutorials;         // tutorials msg

    /// <summary>
    /// Fill image for the launch power, set through UpdateLaunchPower.
    /// </summary>
    [SerializeField] private Image img_launch_power;
    [SerializeField] private GameObject score_table;
    [SerializeField] private Text text_total_score;
    [SerializeField] private Image test_img_cur_arrow;

    [SerializeField] private Transform arrow_list_root;          // list of arrow to choose. follow arrow data

    [SerializeField] private Button upgrade_force_button;        // force upgrade button
    [SerializeField] private Button upgrade_aiming_button;       // aiming upgrade button
    [SerializeField] private Button upgrade_earnings_button;     // earnings upgrade button

    /// <summary>
    /// Background colors for normal and record entries in the score table, and for available and
    /// locked items in the arrow shop.
    /// </summary>
    [SerializeField] private Color color_score = Color.blue;
    [SerializeField] private Color color_record = Color.red;
    [SerializeField] private Color avail_color = Color.white;
    [SerializeField] private Color unavail_color = Color.black;

    /// <summary>
    /// Index of the arrow offered by the last new-weapon message; OnEquipNewWeapon equips it.
    /// </summary>
    private int got_ind_weapon = 0;
    /// <summary>
    /// Raised only once the new-weapon panel is actually visible, and cleared by either of its
    /// button handlers; while it is true, the panel effect rotates.
    /// </summary>
    private bool is_show_weapon = false;

    void Start()
    {
        UpdateArrowListShop();
    }

    void Update()
    {
        if (is_show_weapon)
        {
            UpdateWeaponPanel();
        }
    }

    public void UpdateLevel(int lvl)
    {
        Text txt = panel_progress.Find("Level").GetComponent<Text>();
        
        txt.text = "LVL " + lvl;
    }

    public void UpdateArrowListShop()
    {
        // get current level
        int cur_lvl = PlayerPrefs.GetInt("CurrentLevel", 1);
        
        print("ui cur lvl: " + cur_lvl);

        // Children are matched to arrow data by position, so child i uses arrow_data[i]. The
        // database therefore needs at least as many entries as the list has children, or the index
        // lookup throws.
        for(int i = 0, len = arrow_list_root.childCount; i < len; i++)
        {
            Transform item = arrow_list_root.GetChild(i);
            
            // set icon
            Sprite icon = ArrowDatabase.Instance.arrow_data[i].icon;

            item.Find("Icon").GetComponent<Image>().sprite = icon;

            // check button (inavail if level > current
            Color bg_color = avail_color;

            // Levels count from 1 and indices from 0. For example, with CurrentLevel 3, items 0–2
            // are left usable, and item 3 is disabled and labelled Level 4.
            if(i >= cur_lvl)
            {
                item.GetComponent<Button>().interactable = false;

                item.Find("Level").GetComponent<Text>().text = "Level " + (i + 1);

                bg_color = unavail_color;
            }

            item.Find("Bg").GetComponent<Image>().color = bg_color;

            // add listener to equip (copy id)
            int ind_cpy = i;
            // Copying i into a fresh local on each pass gives each listener its own index instead
            // of the shared loop variable's final value.
            item.GetComponent<Button>().onClick.AddListener(() => { PickArrowItem(ind_cpy); });
        }
    }

    // equip item
    public void PickArrowItem(int ind)
    {
        print("pick arrow: " + ind);

        // The choice is saved before any display change, so it persists even when the game is over
        // and the arrow view is left alone.
        PlayerPrefs.SetInt("PickedArrow", ind);

        // set background selected item
        for (int i = 0, len = arrow_list_root.childCount; i < len; i++)
        {
            arrow_list_root.GetChild(i).Find("Bg_select").gameObject.SetActive(false);
        }

        // Every highlight was cleared just above, so only the picked item shows one; ind must be a
        // valid child index.
        arrow_list_root.GetChild(ind).Find("Bg_select").gameObject.SetActive(true);

        // change sprite
        if (!GameController.Instance.is_gameover)
        {
            GameController.Instance.SetArrowView(ind);
        }
    }

    public void UpdateLaunchPower(float part)
    {
        // part is a fill fraction, where 0 is empty and 1 is full.
        img_launch_power.fillAmount = part;
    }

    public void UpdateTotalScore(int _score)
    {
        text_total_score.text = "" + _score;
    }

    public void UpdateProgressInfo(int _cur, int _high, int _tar)
    {
        // get positions for max points
        float x_start = panel_progress.Find("Start_point").position.x;
        float x_finish = panel_progress.Find("Finish_point").position.x;
        // World-space width of the bar between the start and finish markers.
        float w_period = x_finish - x_start;

        Transform img_cur = panel_progress.Find("Img_current_dist");
        Transform img_high = panel_progress.Find("Img_high_dist");

        Text txt_cur = img_cur.GetComponentInChildren<Text>();
        Text txt_high = img_high.GetComponentInChildren<Text>();
        Text txt_target = panel_progress.Find("Target_score").GetComponent<Text>();

        // calculate progress
        float cur_percent = (float)_cur / (float)_tar;
        // Only the best marker is capped at the finish point. For example, with target 200,
        // current 100 and best 300, the current marker sits halfway and the best marker sits at
        // the finish. A current above the target places its marker past the finish.
        float high_percent = (float)_high / (float)_tar;

        if(high_percent > 1)
        {
            high_percent = 1.0f;
        }

        // The markers move only along x; the two-argument Vector3 sets z to 0.
        img_cur.position = new Vector3(x_start + cur_percent * w_period, img_cur.position.y);
        img_high.position = new Vector3(x_start + high_percent * w_period, img_high.position.y);

        txt_cur.text = "" + _cur;
        txt_high.text = "" + _high;
        txt_target.text = "" + _tar;
    }

    // test purpose
    public void UpdateTestImgArrow(Sprite _sprite)
    {
        test_img_cur_arrow.sprite = _sprite;
    }

    public void ShowScoreTable(Vector3 wpos, int score, int mult, bool is_record)
    {
        // screen position
        wpos = Camera.main.WorldToScreenPoint(wpos + Vector3.up * 2);

        // The table is placed at the screen point of a spot two world units above the hit
        // position, as seen by Camera.main.
        score_table.transform.position = wpos;

        // set text
        score_table.SetActive(true);

        Image bg = score_table.transform.Find("Image").GetComponent<Image>();
        Text score_txt = score_table.transform.Find("Score").GetComponent<Text>();

        string s_add = string.Empty;

        // On a record, the table uses the record color, adds the Best line and shows the Sign;
        // otherwise only the background color is set.
        if (is_record)
        {
            s_add = "Best\n";
            bg.color = color_record;

            // additing - sign
            score_table.transform.Find("Sign").gameObject.SetActive(true);
        }
        else
        {
            bg.color = color_score;
        }

        // The multiplier label is shown only above 1; for example, mult 3 shows x3.
        if(mult > 1)
        {
            Text mult_txt = score_table.transform.Find("Mult").GetComponent<Text>();
            mult_txt.gameObject.SetActive(true);

            mult_txt.text = "x" + mult;
        }

        // For example, a record of 250 shows Best on one line and 250 below it.
        score_txt.text = s_add + score;
    }
    
    public void ShowNewWeapon(int lvl)
    {
        // show msg after 1.5s
        StartCoroutine(WaitForShowPanel(panel_new_weapon.gameObject, 1.5f));

        // lvl indexes arrow_data directly. The icon is set now, while the panel itself appears 1.5
        // seconds later through the coroutine.
        ArrowData arrow = ArrowDatabase.Instance.arrow_data[lvl];
        Image icon = panel_new_weapon.Find("Frame").Find("Weapon").Find("Icon_weapon").GetComponent<Image>();

        got_ind_weapon = lvl;

        icon.sprite = arrow.icon;
    }

    private IEnumerator WaitForShowPanel(GameObject panel, float time)
    {
        yield return new WaitForSeconds(time);

        panel.SetActive(true);
        // The spin starts only when the panel becomes visible, not when the message is requested.
        is_show_weapon = true;
    }

    public void OnEquipNewWeapon()
    {
        // Equipping reuses PickArrowItem, so the choice is saved, the shop highlight moves and the
        // arrow view updates.
        PickArrowItem(got_ind_weapon);
        panel_new_weapon.gameObject.SetActive(false);

        is_show_weapon = false;
    }

    public void OnCloseWeaponPanel()
    {
        // This handler only stops the spin; it does not hide the panel itself.
        is_show_weapon = false;
    }

    private void UpdateWeaponPanel()
    {
        Transform bg = panel_new_weapon.Find("Frame").Find("Weapon").Find("Bg").Find("Effect");
        // Rotates 45 degrees per second of scaled time.
        bg.Rotate(0, 0, 45 * Time.deltaTime);
    }

    public void UpdateUpgradeForceInfo(int _score)
    {

        // The saved index is the current level, counted from 0. The button shows the index plus
        // one and prices the next entry.
        int cur_ind_upgrade = PlayerPrefs.GetInt("UpgradeForce", 0);

        int total_upgrades = UpgradesDatabase.Instance.upgrades_force.Length;

        // prepare new data
        UpgradeForce next_upgrade = null;

        string txt_lvl_val = string.Empty;
        string txt_cost_val = string.Empty;
        bool is_interactable = true;

        // A next level exists only while the index is below Length - 1. For example, with 4
        // entries, indices 0–2 offer entries 1–3, and index 3 shows max with the button disabled.
        if (cur_ind_upgrade < total_upgrades - 1)
        {
            next_upgrade = UpgradesDatabase.Instance.upgrades_force[cur_ind_upgrade + 1];
            
            // The button is usable when the score equals or exceeds the cost.
            is_interactable = _score >= next_upgrade.cost;
            txt_cost_val = "" + next_upgrade.cost;
        }
        else
        {
            // set last
            next_upgrade = UpgradesDatabase.Instance.upgrades_force[cur_ind_upgrade];
            txt_cost_val = "max";

            is_interactable = false;
        }

        txt_lvl_val = "" + (cur_ind_upgrade + 1);

        // update info
        upgrade_force_button.transform.Find("Lvl").GetComponent<Text>().text = txt_lvl_val;
        upgrade_force_button.transform.Find("Cost").GetComponent<Text>().text = txt_cost_val;

        upgrade_force_button.interactable = is_interactable;
    }

    public void UpgradeForce()
    {
        // it used the first free
        int cur_ind_upgrade = PlayerPrefs.GetInt("UpgradeForce", 0);

        // Buys the entry after the saved index. The new index is saved before BuyItem, so the
        // refresh it triggers already shows the new level; GameController then applies the new
        // force at once.
        UpgradeForce new_upgrade = UpgradesDatabase.Instance.upgrades_force[cur_ind_upgrade + 1];

        PlayerPrefs.SetInt("UpgradeForce", cur_ind_upgrade + 1);

        BuyItem(new_upgrade.cost);

        // apply now
        GameController.Instance.OnUpgradeForce(cur_ind_upgrade + 1);
    }

    public void UpdateUpgradeAimingInfo(int _score)
    {

        // Follows the force button's level and max rules, using the aiming key and array instead.
        int cur_ind_upgrade = PlayerPrefs.GetInt("UpgradeAiming", 0);

        int total_upgrades = UpgradesDatabase.Instance.upgrades_aiming.Length;

        // prepare new data
        UpgradeAiming next_upgrade = null;

        string txt_lvl_val = string.Empty;
        string txt_cost_val = string.Empty;
        bool is_interactable = true;

        if (cur_ind_upgrade < total_upgrades - 1)
        {
            next_upgrade = UpgradesDatabase.Instance.upgrades_aiming[cur_ind_upgrade + 1];

            is_interactable = _score >= next_upgrade.cost;
            txt_cost_val = "" + next_upgrade.cost;
        }
        else
        {
            // set last
            next_upgrade = UpgradesDatabase.Instance.upgrades_aiming[cur_ind_upgrade];
            txt_cost_val = "max";

            is_interactable = false;
        }

        txt_lvl_val = "" + (cur_ind_upgrade + 1);

        // update info
        upgrade_aiming_button.transform.Find("Lvl").GetComponent<Text>().text = txt_lvl_val;
        upgrade_aiming_button.transform.Find("Cost").GetComponent<Text>().text = txt_cost_val;

        upgrade_aiming_button.interactable = is_interactable;
    }

    public void UpgradeAiming()
    {
        // it used the first free
        int cur_ind_upgrade = PlayerPrefs.GetInt("UpgradeAiming", 0);

        // Same order as UpgradeForce: save the new index, charge the cost, then apply the upgrade
        // through GameController.
        UpgradeAiming new_upgrade = UpgradesDatabase.Instance.upgrades_aiming[cur_ind_upgrade + 1];

        PlayerPrefs.SetInt("UpgradeAiming", cur_ind_upgrade + 1);

        BuyItem(new_upgrade.cost);

        // apply now
        GameController.Instance.OnUpgradeAiming(cur_ind_upgrade + 1);
    }

    public void UpdateUpgradeEarningsInfo(int _score)
    {

        // Follows the force button's rules for earnings. The saved index here also selects the
        // hourly rate that OfflineEarning pays.
        int cur_ind_upgrade = PlayerPrefs.GetInt("UpgradeEarnings", 0);

        int total_upgrades = UpgradesDatabase.Instance.upgrades_earnings.Length;

        // prepare new data
        UpgradeEarnings next_upgrade = null;

        string txt_lvl_val = string.Empty;
        string txt_cost_val = string.Empty;
        bool is_interactable = true;

        if (cur_ind_upgrade < total_upgrades - 1)
        {
            next_upgrade = UpgradesDatabase.Instance.upgrades_earnings[cur_ind_upgrade + 1];

            is_interactable = _score >= next_upgrade.cost;
            txt_cost_val = "" + next_upgrade.cost;
        }
        else
        {
            // set last
            next_upgrade = UpgradesDatabase.Instance.upgrades_earnings[cur_ind_upgrade];
            txt_cost_val = "max";

            is_interactable = false;
        }

        txt_lvl_val = "" + (cur_ind_upgrade + 1);

        // update info
        upgrade_earnings_button.transform.Find("Lvl").GetComponent<Text>().text = txt_lvl_val;
        upgrade_earnings_button.transform.Find("Cost").GetComponent<Text>().text = txt_cost_val;

        upgrade_earnings_button.interactable = is_interactable;
    }

    public void UpgradeEarnings()
    {
        // it used the first free
        int cur_ind_upgrade = PlayerPrefs.GetInt("UpgradeEarnings", 0);

        UpgradeEarnings new_upgrade = UpgradesDatabase.Instance.upgrades_earnings[cur_ind_upgrade + 1];

        PlayerPrefs.SetInt("UpgradeEarnings", cur_ind_upgrade + 1);

        // Nothing is applied right away. The new rate takes effect through the saved index the
        // next time offline earnings are computed.
        BuyItem(new_upgrade.cost);
    }

    public void UpdateUpgradesInfo(int _score)
    {
        // Refreshes all three buttons against the same score.
        UpdateUpgradeForceInfo(_score);
        UpdateUpgradeAimingInfo(_score);
        UpdateUpgradeEarningsInfo(_score);
    }

    private void BuyItem(int cost)
    {
        // Subtracts the cost unconditionally; for example, 500 minus 300 saves 200. It relies on
        // the buttons being usable only when the score covers the cost.
        GameController.Instance.total_score -= cost;

        PlayerPrefs.SetInt("TotalScore", GameController.Instance.total_score);

        // Refreshing with the reduced score can disable buttons whose next level is no longer
        // affordable.
        UpdateUpgradesInfo(GameController.Instance.total_score);

        UpdateTotalScore(GameController.Instance.total_score);
    }

    public void ShowTipLaunch()
    {
        GameObject panel = panel_tutorials.Find("Tip_launch").gameObject;

        panel.SetActive(true);

        // The coroutine hides this tip on its own, two seconds after showing it.
        StartCoroutine(WaitForCloseTutorial(panel));
    }

    public void ShowTipControl()
    {
        GameObject panel = panel_tutorials.Find("Tip_control").gameObject;

        panel.SetActive(true);

        StartCoroutine(WaitForCloseTutorial(panel));
    }

    public IEnumerator WaitForCloseTutorial(GameObject panel)
    {
        // WaitForSeconds counts scaled time, so while timeScale is 0 the tip stays open.
        yield return new WaitForSeconds(2.0f);

        panel.SetActive(false);
    }
}
