/*
 * Runs one rhythm level. Each key press is matched against the level's HitController targets: hits
 * become queued score points, combo text and progress-bar growth, and presses that match nothing
 * cost a life. Score, best score and the pass and fail counters live in PlayerPrefs, are loaded in
 * Awake and are saved as levels end, so they carry across scene loads. Clearing every target locks
 * input, records the result and, after two seconds, loads the next build index; losing the third
 * life shows the game-over panel instead. Pass and fail counts decide when interstitial ads play,
 * and a finished rewarded ad grants unlimited misses.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using GameAnalyticsSDK; // Must be included to use the SDK
using GooglePlayGames;

public class GameController : MonoBehaviour {
    public bool IsLastLevel = false;
    public bool isMiss = false;
    public bool isPrefect = true;

    public Text BestScoreText;

    public Text ScoreText;
    /// <summary>
    /// Points earned but not yet shown. UpdateScore moves them one at a time into CurrentScore.
    /// </summary>
    public int ScoreTemp;
    private int CurrentScore;
    public int ComboCount;
    /// <summary>
    /// Targets still to hit in this level. Input handling ends the level when this reaches 0.
    /// </summary>
    public int TotalItem = 3;

    public GameObject MissItem_0;
    public GameObject MissItem_1;
    public GameObject MissItem_2;
    public GameObject MissItem_0_Effect;
    public GameObject MissItem_1_Effect;
    public GameObject MissItem_2_Effect;
    public Sprite MissImage_Off;
    public Sprite MissImage_On;
    public GameObject infintelife;

    /// <summary>
    /// Set while an AddScore coroutine is waiting, so only one runs at a time and the display
    /// climbs by at most one point per 0.1 s.
    /// </summary>
    private bool IsScoreTextLock=false;
    public int PassTimes_;
    public GameObject Panel_LevelFinish;

    public Sprite ResultNice;
    public Sprite ResultGreat;
    public Sprite ResultPerfect;

    public GameObject ResultItem;

    public GameObject GamerOverUI;
    public Text BestScore_over;
    public Text Score_over;
    public int FailTimes_;
    public bool isInputLock;
    private int failtimes;
    public GameObject skipButton;
    private int canRandom;
    public bool isInfinite=false;

    /// <summary>
    /// Drains ScoreTemp gradually. For example, a perfect hit queues 7 points, so the shown score
    /// rises by 7 over roughly 0.7 s.
    /// </summary>
    private void UpdateScore() {
        if (IsScoreTextLock) {
            return;
        }
        if (ScoreTemp>0) {
            StartCoroutine(AddScore(0.1f));
        }
    }
    private IEnumerator AddScore(float time) {
        IsScoreTextLock = true;
        yield return new WaitForSeconds(time);
        ScoreTemp -= 1;
        CurrentScore += 1;
        ScoreText.text = CurrentScore.ToString();
        IsScoreTextLock = false;
    }

    /// <summary>
    /// Lives left. Miss expects the values 3, 2 and 1 and dims one icon for each.
    /// </summary>
    public int MissCount = 3;
    public List<HitController> HCList = new List<HitController>();
    private void Update() {
        AddLevelProgressBar();
        UpdateScore();
        if (isInputLock) {
            return;
        }
        // Each press is tested against every target not yet hit, so one press can clear several
        // targets, each adding its own points and combo step.
        if (Input.anyKeyDown) {
            if (isInputLock) {
                return;
            }
            bool myKeyPass = false;
            for (int i = 0; i < HCList.Count; i++) {
                if (HCList[i].IsHit == false) {
                    HitStatus status = HCList[i].CheckHitStatus();
                    if (status != HitStatus.Miss) {
                        if (status == HitStatus.Perfect) {
                            // A perfect hit gets these 5 on top of the 2 every non-miss gets
                            // below, 7 in all.
                            ScoreTemp += 5;
                        } else {
                            isPrefect = false;
                        }
                        myKeyPass = true;
                        ComboCount += 1;
                        ScoreTemp += 2;
                        if (ComboCount >= 2) {
                            HCList[i].ShowComboText();
                        }
                        // Divides the remaining bar by the remaining targets before TotalItem
                        // drops. With 3 targets the goal goes 1/3, then 2/3, then 1, so the bar
                        // fills completely on the last target.
                        LevelProgressBarGoal += (1f - LevelProgressBarGoal) / TotalItem;
                        TotalItem -= 1;
                    }
                }
            }
            // A press that matched no target costs a life and breaks the combo.
            if (myKeyPass == false) {
                Miss();
                ComboCount = 0;
            }
            if (TotalItem == 0) {
                isInputLock = true;
                LevelProgressBarNext.SetActive(true);
                GamerFinish();
                // Any miss during the level gives the Nice result, even if other hits were
                // perfect.
                if (isMiss) {
                    ResultItem.GetComponent<Image>().sprite = ResultNice;
                } else if(isPrefect) {
                    ResultItem.GetComponent<Image>().sprite = ResultPerfect;
                } else {
                    ResultItem.GetComponent<Image>().sprite = ResultGreat;
                }
            }
        }
    }

    private void GamerFinish() {
        // Pending ScoreTemp is counted, so the saved best score includes points still being
        // animated.
        if (CurrentScore + ScoreTemp > LoadBestScore()) {
            SaveBestScore(CurrentScore + ScoreTemp);
            BestScoreText.text = (CurrentScore + ScoreTemp).ToString();
        }
        // Saved so that Awake in the next scene starts its score from this total.
        SaveTotalScore(CurrentScore + ScoreTemp);
        GamerFinishUI.SetActive(true);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, SceneManager.GetActiveScene().name, (CurrentScore + ScoreTemp));
        StartCoroutine(delayGamerFinish(2f));
    }
    private IEnumerator delayGamerFinish(float time)
    {
        yield return new WaitForSeconds(time);
        PassTimes_++;
        isInfinite = false;
        SavePassTimes(PassTimes_);
        // A finished level clears the consecutive-failure counter, so the skip button is hidden on
        // the next level.
        failtime(0);
        FailTimes_ = 0;
        SaveFailTimes(FailTimes_);
        ADsEnableCheck();
        if (!IsLastLevel)
        {
            // LoadScene takes effect on the next frame, so GetActiveScene below still returns the
            // finished level and +1 names the level being loaded.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            PlayerPrefs.SetInt("NowLevel", SceneManager.GetActiveScene().buildIndex + 1);
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "level_" + (SceneManager.GetActiveScene().buildIndex + 1).ToString());
            PlayerPrefs.Save();
        }
        else
        {
            Panel_LevelFinish.SetActive(true);
        }
    }

    public GameObject GamerFinishUI;

    public GameObject LevelProgressBar;
    public GameObject LevelProgressBarNext;
    private float LevelProgressBarGoal;
    public void Miss()
    {
        isPrefect = false;
        isMiss = true;
        EZCameraShake.CameraShaker.Instance.ShakeOnce(7f, 6f, 0f, 1f);
        // With no lives left, or while infinite lives are active, a miss still marks the level
        // imperfect and shakes the camera but takes nothing.
        if (MissCount > 0&&isInfinite==false)
        {
            switch (MissCount)
            {
                case 3:
                    MissCount -= 1;
                    MissItem_0_Effect.SetActive(true);
                    MissItem_0.GetComponent<Image>().sprite = MissImage_Off;
                    break;
                case 2:
                    MissCount -= 1;
                    MissItem_1_Effect.SetActive(true);
                    MissItem_1.GetComponent<Image>().sprite = MissImage_Off;
                    break;
                case 1:
                    MissCount -= 1;
                    MissItem_2_Effect.SetActive(true);
                    MissItem_2.GetComponent<Image>().sprite = MissImage_Off;
                    // The third life is gone, so the game-over sequence starts.
                    GamerOverUIEnable();
                    break;
            }
        }
    }
    public void GamerOverUIEnable() {
        if (CurrentScore + ScoreTemp > LoadBestScore()) {
            SaveBestScore(CurrentScore + ScoreTemp);
            BestScoreText.text = (CurrentScore + ScoreTemp).ToString();
        }
        foreach (var hitController in HCList) {
            hitController.timeScaleValue = 1;
        }
        // Counts failures since the last finished level. Start shows the skip button once this
        // reaches 3.
        failtimes += 1;
        
        failtime(failtimes);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, SceneManager.GetActiveScene().name);
        GameAnalytics.NewDesignEvent("FailLevel:" + SceneManager.GetActiveScene().name, failtimes);
        StartCoroutine(delayGamerOverUIEnable(1f));
    }
    private void OnApplicationPause(bool isPause) {
        if(isPause == true) {
            GameAnalytics.NewDesignEvent("FailToClose:" + SceneManager.GetActiveScene().name);
        }
    }

    private IEnumerator delayGamerOverUIEnable(float time)
    {
        // The carried total is zeroed, so a restart begins from 0. Input is locked at once, while
        // the panel appears only after the delay.
        SaveTotalScore(0);
        isInputLock = true;
        yield return new WaitForSeconds(time);
        BestScore_over.text = LoadBestScore().ToString();
        Score_over.text = (CurrentScore + ScoreTemp).ToString();
        GamerOverUI.SetActive(true);
        promo_.EnableADs();
        FailTimes_ += 1;
        SaveFailTimes(FailTimes_);
    }

    public void Restart()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, SceneManager.GetActiveScene().name);
        FailADsCheck();
        StartCoroutine(RestartClearDOtween(1f));
    }
    private IEnumerator RestartClearDOtween(float time) {
        yield return new WaitForSeconds(time);
        // Kills every running tween before the same scene reloads, so tweens from this attempt do
        // not carry into the next one.
        DOTween.Clear();
        Debug.Log("DOtween Cleared");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void RandomLevel()
    {
        // The integer Range excludes its maximum, so the index runs from 1 to sceneCount-1 and
        // scene 0 is never chosen.
        int i = UnityEngine.Random.Range(1, SceneManager.sceneCountInBuildSettings);
        failtime(0);
        FailTimes_ = 0;
        SaveFailTimes(FailTimes_);
        SceneManager.LoadScene(i);
        // Stored as 1, this makes both ad checks apply on every scene from then on, not only from
        // build index 6.
        canRandom = 1;
        PlayerPrefs.SetInt("canrandom", canRandom);
    }

    public void ADsEnableCheck()
    {
        // For example, PassTimes_ of 3 or 6 shows an ad and resets both counters to 0, while 4 or
        // 5 shows none.
        if (SceneManager.GetActiveScene().buildIndex >= 6||canRandom==1)
        {
            if (PassTimes_ % 3 == 0&&PassTimes_>0)
            {
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                }
                print("p"+PassTimes_);
                PassTimes_ = 0;
                FailTimes_ = 0;
            }
        }
        // Saved on both paths because delayGamerFinish has already incremented PassTimes_.
        SaveFailTimes(FailTimes_);
        SavePassTimes(PassTimes_);
    }
    public void FailADsCheck()
    {
        if (SceneManager.GetActiveScene().buildIndex >= 6 || canRandom == 1)
        {
            // Every fifth counted failure triggers an interstitial, then both counters restart
            // from 0.
            if (FailTimes_ % 5 == 0 && FailTimes_ > 0)
            {
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                }
				
                print("f"+FailTimes_);
                FailTimes_ = 0;
                PassTimes_ = 0;
            }
        }
        SaveFailTimes(FailTimes_);
        SavePassTimes(PassTimes_);
    }
    public void showRewardADs()
    {
        // The pass counter is reset as soon as a reward is requested, even if no video is ready.
        PassTimes_ = 0;
        SavePassTimes(PassTimes_);
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };

            Advertisement.Show("rewardedVideo", options);
        }
    }
    /// <summary>
    /// A finished video grants infinite lives, unlocks the input that game over locked and hides
    /// the lives row, the parent of MissItem_0. A skipped or failed video keeps the lives row and
    /// the skip button visible.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                isInfinite = true;
                skipButton.SetActive(false);
                isInputLock = false;
                infintelife.SetActive(true);
                MissItem_0.transform.parent.gameObject.SetActive(false);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                isInfinite = false;
                skipButton.SetActive(true);
                isInputLock = false;
                infintelife.SetActive(false);
                MissItem_0.transform.parent.gameObject.SetActive(true);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                isInfinite = false;
                skipButton.SetActive(true);
                isInputLock = false;
                infintelife.SetActive(false);
                MissItem_0.transform.parent.gameObject.SetActive(true);
                break;
        }
        
    }
    void AddLevelProgressBar() {
        // Moves 0.01 per frame toward the goal. A third of the bar takes about 34 frames, and the
        // fill can pass the goal by less than 0.01.
        if (LevelProgressBar.GetComponent<Image>().fillAmount < LevelProgressBarGoal) {
            LevelProgressBar.GetComponent<Image>().fillAmount += 0.01f;
        }
    }
    PromoAppController promo_;
    void Awake()
    {
        // Both objects are looked up by name. Start calls SetActive on them, so they must be
        // present in the scene.
        promo_ = FindObjectOfType<PromoAppController> ();
        skipButton = GameObject.Find("skipButton");
        infintelife = GameObject.Find("infinte");
        // The total saved by the previous level's finish, or 0 after a game over.
        CurrentScore = LoadTotalScore();
        ScoreText.text = CurrentScore.ToString();
        BestScoreText.text = LoadBestScore().ToString();
        FailTimes_ = LoadFailTimes();
        PassTimes_ = LoadPassTimes();
        failtimes = loadfailtime();
        canRandom = PlayerPrefs.GetInt("canrandom");

    }
    void Start () {
        Advertisement.Initialize("YOUR_GAME_ID");
        StartCoroutine(StartADs(0.5f));
        

        // Scenes 15 and 25 show the rating prompt. Input stays locked until its OnRateClosed event
        // fires.
        if (SceneManager.GetActiveScene().buildIndex == 15|| SceneManager.GetActiveScene().buildIndex == 25)
        {
            isInputLock = true;
            GameObject.Find("RateController").GetComponent<RateController>().OnRateClosed += RateController_OnRateClosed;
            GameObject.Find("RateController").GetComponent<RateController>().EnableRate();
        }
        // The skip button is offered only after three failures in a row, as counted by the
        // failtime key.
        if (failtimes >= 3)
        {
            skipButton.SetActive(true);
            print("showskipbutton"+ failtimes);
        }
        else
        {
            skipButton.SetActive(false);
        }
        infintelife.SetActive(false);

        print(canRandom);
	}
    private IEnumerator StartADs(float time)
    {
        yield return new WaitForSeconds(time);
        promo_.Reload();
    }
    private void RateController_OnRateClosed(object sender, EventArgs eventArgs)
    {

        isInputLock = false;
    }

    /// <summary>
    /// Stores the consecutive-failure counter under its own key, separate from the FailTimes key
    /// used for ad pacing.
    /// </summary>
    public void failtime(int failt)
    {
        PlayerPrefs.SetInt("failtime", failt);
        PlayerPrefs.Save();
    }
    public int loadfailtime()
    {
        // Returns 0 when the key has never been written.
        return PlayerPrefs.GetInt("failtime");
    }

    public void SaveFailTimes(int fail)
    {
        PlayerPrefs.SetInt("FailTimes", fail);
        PlayerPrefs.Save();
    }
    public int LoadFailTimes()
    {
        return PlayerPrefs.GetInt("FailTimes", 0);
    }

    public void SavePassTimes(int pass)
    {
        PlayerPrefs.SetInt("PassTime", pass);
        PlayerPrefs.Save();
    }
    public int LoadPassTimes()
    {
        return PlayerPrefs.GetInt("PassTime", 0);
    }
    public int LoadBestScore()
    {
        return PlayerPrefs.GetInt("BestScore", 0);
    }
    public void SaveBestScore(int Score)
    {
        PlayerPrefs.SetInt("BestScore", Score);
        PlayerPrefs.Save();
        // When not signed in, the score is reported once Authenticate calls back.
        if (Social.localUser.authenticated) {
            PlayGamesPlatform.Instance.ReportScore(Score, "YOUR_LEADERBOARD_ID"
            , (bool success) => {
            });
        } else {
            Social.localUser.Authenticate((bool success) => {
                PlayGamesPlatform.Instance.ReportScore(Score, "YOUR_LEADERBOARD_ID"
                , (bool success) => {
                });
            });
        }
        
    }
    public int LoadTotalScore()
    {
        return PlayerPrefs.GetInt("TotalScore", 0);
    }
    /// <summary>
    /// Holds the running total that the next scene's Awake reads.
    /// </summary>
    public void SaveTotalScore(int Score)
    {
        PlayerPrefs.SetInt("TotalScore", Score);
        PlayerPrefs.Save();
    }
}
