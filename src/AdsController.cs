/*
 * Shows ads at round ends and persists across scenes. Each time a scene loads it subscribes to the
 * menu controller's round-end events and counts confirmed rounds, showing an ad once the count
 * reaches a stored threshold. A multiplied round end shows a rewarded video instead, and its
 * result goes back to the menu controller to decide the score multiplier. The threshold is saved
 * in PlayerPrefs under RoundsCountForAds and shrinks by one at each threshold hit until it reaches
 * the minimum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Singleton;

public class AdsController : Singleton<AdsController> {
    /// <summary>
    /// Static so that only the first enabled instance registers the scene callbacks and is kept
    /// across scene loads; later instances skip that setup.
    /// </summary>
    private static bool has_loaded = false;

    private int rounds_count;
    private int rounds_count_for_ads = 3;
    private int init_rounds_count_for_ads = 6;
    private int min_rounds_count_for_ads = 3;
    private float wait_time = 0.5f;

    void OnEnable () {
        if (!has_loaded) {
            print ("<b>ads enable</b>");
            has_loaded = true;
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded += OnSceneUnloaded;
            DontDestroyOnLoad (this);
        }
    }

    void OnDisable () {
        print ("<b>ads disable</b>");
    }

    private void OnSceneUnloaded (Scene arg0) {
        print ("scene unloaded");
        if (GameMenuController.Instance) {
            GameMenuController.Instance.ConfirmEndRoundEvent += OnRoundEnd;
            GameMenuController.Instance.MultedEndRoundEvent += OnMultedRound;
        }
    }

    private void OnSceneLoaded (Scene arg0, LoadSceneMode arg1) {
        print ("scene loaded");
        if (GameMenuController.Instance) {
            GameMenuController.Instance.ConfirmEndRoundEvent += OnRoundEnd;
            GameMenuController.Instance.MultedEndRoundEvent += OnMultedRound;
        }
    }

    private void Start () {
        print ("<b>  00 ads start</b>");
        Advertisement.Initialize ("YOUR_GAME_ID", true);
        // On first run the saved threshold defaults to init_rounds_count_for_ads (6); rounds_count
        // is not saved, so it restarts at zero with each new instance.
        rounds_count_for_ads = PlayerPrefs.GetInt ("RoundsCountForAds", init_rounds_count_for_ads);
    }

    public bool IsRewardedAdsReady () {
        return Advertisement.IsReady ("rewardedVideo");
    }

    private void OnRoundEnd () {
        rounds_count++;
        print ("ads level success : " + rounds_count + ", " + rounds_count_for_ads);
        // Example: with a threshold of 6, the sixth confirmed round resets the counter, lowers the
        // threshold to 5 and saves it; after repeated hits it settles at 3, the clamp's lower
        // bound.
        if (rounds_count >= rounds_count_for_ads) {
            rounds_count = 0;

            rounds_count_for_ads--;
            rounds_count_for_ads = Mathf.Clamp (rounds_count_for_ads, min_rounds_count_for_ads, init_rounds_count_for_ads);
            PlayerPrefs.SetInt ("RoundsCountForAds", rounds_count_for_ads);

            StartCoroutine (WaitForAds ());
        }
    }

    private void OnMultedRound () {
        ShowRewardedAds ();
    }

    private IEnumerator WaitForAds () {
        yield return new WaitForSeconds (0f);
        print ("show ads");
        if (Advertisement.IsReady ()) {
            Advertisement.Show ();
        }
    }

    private void ShowRewardedAds () {
        if (IsRewardedAdsReady ()) {
            // HandleShowResult receives the outcome of this rewarded video.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show ("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Only Finished counts as success; Skipped and Failed both report false, and the menu
    /// controller then applies a multiplier of 1 instead of 2.
    /// </summary>
    private void HandleShowResult (ShowResult result) {
        bool success = false;
        switch (result) {
            case ShowResult.Finished:
                Debug.Log ("The ad was successfully shown.");
                success = true;
                break;
            case ShowResult.Skipped:
                Debug.Log ("The ad was skipped before reaching the end.");
                success = false;
                break;
            case ShowResult.Failed:
                Debug.LogError ("The ad failed to be shown.");
                success = false;
                break;
        }

        GameMenuController.Instance.OnResultMultedScore (success);
    }

    private void Update () {

    }

    /// <summary>
    /// Resets only the saved threshold; the in-memory threshold and round counter keep their
    /// current values.
    /// </summary>
    public void RestoreRoundsForAds () {
        PlayerPrefs.SetInt ("RoundsCountForAds", init_rounds_count_for_ads);
    }
}
