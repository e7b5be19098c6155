/*
 * Switches UI panels, pause state and scenes in response to buttons and the Escape key, and links
 * round results to the ad controller. OnWin fills the win panel and shows it after a delay.
 * Confirming adds the score and restarts the scene. The multiply button hides the panel and raises
 * an event for the ad controller, which later calls OnResultMultedScore to add the score with a
 * multiplier of 2 or 1 and restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Singleton;

public class GameMenuController : Singleton<GameMenuController> {
    public event System.Action ConfirmEndRoundEvent;
    public event System.Action MultedEndRoundEvent;

    [SerializeField]
    private GameObject panel_ready, panel_game, panel_pause, panel_win, panel_lose, panel_exit, panel_shop_arrows, panel_upgrades, panel_pregame;
    [SerializeField]
    private Button button_open_shop;
    private void Start () {

    }

    private void Update () {
        if (Input.GetKeyDown (KeyCode.Escape)) {
            ShowExitPanel ();
        }
    }

    public void OnButtonClickEffect () {

    }

    public void OnButtonTestPause () {
        print ("test pause");
        Time.timeScale = Time.timeScale == 0f ? 1 : 0;
    }

    public void OnButtonPause () {
        panel_pause.SetActive (true);
        Time.timeScale = 0f;
    }

    public void OnButtonContinue () {
        panel_pause.SetActive (false);
        Time.timeScale = 1f;
    }

    public void OnButtonNextLevel () {
        // timeScale is reset before loading, because a paused value would otherwise carry into the
        // next scene.
        Time.timeScale = 1f;
        int curIndex = SceneManager.GetActiveScene ().buildIndex;
        // Loads the next scene by build index, so a scene must follow the current one in the build
        // list.
        SceneManager.LoadSceneAsync (curIndex + 1);
    }

    public void OnButtonPlay (int _scene = 1) {
        SceneManager.LoadSceneAsync (_scene);
    }

    public void OnButtonRestart () {
        Time.timeScale = 1f;
        int curIndex = SceneManager.GetActiveScene ().buildIndex;
        SceneManager.LoadSceneAsync (curIndex);
    }

    public void OnButtonMenu (int _scene = 0) {
        Time.timeScale = 1f;
        SceneManager.LoadSceneAsync("MainMenu");
    }

    public void OnStartGame () {
    }

    public void ClearPrefs () {
        PlayerPrefs.SetInt ("PickedLevel", 0);
        PlayerPrefs.SetInt ("PassedLevel", 0);
    }

    public void OnWin (int score) {
        // Finds Frame/Score and Frame/ButtonMult by name, so the win panel's hierarchy must keep
        // those names.
        panel_win.transform.Find ("Frame").Find ("Score").GetComponent<Text>().text = "" + score;
        // The multiply button is enabled only when an ad controller exists and a rewarded video is
        // ready.
        panel_win.transform.Find ("Frame").Find ("ButtonMult").GetComponent<Button> ().interactable = AdsController.Instance && AdsController.Instance.IsRewardedAdsReady();

        StartCoroutine (WaitForShowPanel (panel_win, 1.75f));
    }

    public void OnLose () {
        panel_lose.SetActive (true);
    }

    private IEnumerator WaitForShowPanel (GameObject panel, float time) {
        yield return new WaitForSeconds (time);
        panel.SetActive (true);
    }

    public void ConfirmScoreEndRound () {
        GameController.Instance.OnConfirmRoundEnd (1f);
        // The score is added and saved before the restart is requested, so the reloaded scene
        // reads the new total.
        OnButtonRestart ();
        panel_win.SetActive(false);

        if(ConfirmEndRoundEvent != null) {
            ConfirmEndRoundEvent();
        }
    }

    public void MultedScoreEndRound () {

        panel_win.SetActive(false);
        if(MultedEndRoundEvent != null) {
            MultedEndRoundEvent();
        }
    }

    public void OnResultMultedScore (bool _success) {
        print("ads: OnSuccessMultedScore : " + _success);
        // A finished ad doubles the round's score; a skipped or failed ad adds it once.
        GameController.Instance.OnConfirmRoundEnd (_success ? 2f : 1f);
        OnButtonRestart ();
    }

    public void SetShowPanelShop (bool _show) {
        // Input is blocked while the arrow shop is open, and the open-shop button is hidden.
        GameController.Instance.can_control = !_show;
        panel_shop_arrows.SetActive (_show);
        button_open_shop.gameObject.SetActive (!_show);
    }

    public void SetShowPregamePanel (bool _show) {
        panel_pregame.SetActive (_show);
    }

    public void ShowExitPanel () {
        panel_exit.SetActive (true);
        Time.timeScale = 0f;
    }

    public void ConfirmExit () {
        OnButtonMenu (0);
    }

    public void CancelExit () {
        Time.timeScale = 1f;
        panel_exit.SetActive (false);
    }
}
