/*
 * Runs the main menu. At start it asks OfflineEarning for the score earned while the app was
 * closed. After half a second it shows that score on the earnings panel, adds it to the saved
 * TotalScore and starts spinning the panel's effect each frame. Escape opens the exit panel and
 * freezes time; the cancel handler restores time and hides it, and the confirm handler quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuController : Singleton<MainMenuController>
{
    [SerializeField] private GameObject panel_earnings;
    [SerializeField] private GameObject panel_exit;
    [SerializeField] private GameObject score_effect;

    private bool is_show_earn_panel = false;

    void Start()
    {
        int earned_score = OfflineEarning.Instance.GetEarnedScore();

        // Only amounts from 1 to 99998 bring up the panel and get added to the total; 0, negatives
        // and 99999 or more are skipped.
        if (earned_score > 0 && earned_score < 99999)
        {
            StartCoroutine(WaitForShowEarnings(earned_score, 0.5f));
        }
    }

    void Update()
    {
        if (is_show_earn_panel)
        {
            UpdateEarningsPanel();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowExitPanel();
        }
    }
    
    public void StartGame()
    {
        SceneManager.LoadSceneAsync("Game");
    }

    private IEnumerator WaitForShowEarnings(int _score, float time)
    {
        yield return new WaitForSeconds(time);

        ShowEarningsPanel(_score);
    }

    private void ShowEarningsPanel(int score)
    {
        Text text_earnings = panel_earnings.transform.Find("Frame").Find("Earnings").Find("Score").GetComponent<Text>();

        text_earnings.text = "" + score;

        GameObject obj = Instantiate(score_effect, Vector3.zero, Quaternion.identity);
        Destroy(obj, 2.0f);

        int cur_score = PlayerPrefs.GetInt("TotalScore", 0);

        // For example, a saved total of 500 plus 120 earned writes 620.
        PlayerPrefs.SetInt("TotalScore", (cur_score + score));

        panel_earnings.SetActive(true);
        is_show_earn_panel = true;
    }

    private void UpdateEarningsPanel()
    {
        Transform image = panel_earnings.transform.Find("Frame").Find("Earnings").Find("Bg").Find("Effect");
        
        image.Rotate(0, 0, 45 * Time.deltaTime);
    }

    public void ShowExitPanel()
    {
        panel_exit.SetActive(true);

        // With timeScale at 0, Time.deltaTime is also 0, so the earnings effect stops turning
        // until CancelExit restores time.
        Time.timeScale = 0.0f;
    }

    public void ConfirmExit()
    {
        Application.Quit();
    }

    public void CancelExit()
    {
        Time.timeScale = 1.0f;

        panel_exit.SetActive(false);
    }
}
