/*
 * Runs the end-of-game screen. On enable it sets the game-services button sprite and shows the
 * remove-ads button only while ads should be displayed. It schedules the stamp animation when the
 * current score equals the best score and is above zero. It then polls once a second until the
 * Facebook user is logged in and score posting has finished, queries the scores, and rebuilds the
 * scroll list from the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class EndMenu : MonoBehaviour
{
    public GameObject scoreEntryPanel; //Scorelist prefab
    public GameObject scrollLists; //Scorelist parent
    public GameObject notLoggedInText;
    public GameObject stamp;
    public GameObject btnRemoveAds;
    public float timeToShowStamp;
    public Sprite gameCenterSprite;
    public Sprite googlePlaySprite;
    public Button btnGameServices;
    private Animator _stampAnim;
    // Start is called before the first frame update
    void Start()
    {
    }
    void ScoreCallback(IGraphResult r)
    {
        // A null ResultDictionary counts as a failed query, so the existing list is left as it is.
        if (r.ResultDictionary != null)
        {
            IList<System.Object> scoreList = r.ResultDictionary["data"] as IList<System.Object>;
            ProcessScores(scoreList);
        }
        else
        {
            FacebookLogger.Warn("Failed to load permissions for access token");
        }
    }
    private void OnEnable()
    {
        btnGameServices.GetComponent<Image>().sprite = googlePlaySprite;
        if (admanager.AdManager.shouldDisplayAds()) {
            btnRemoveAds.SetActive(true);
        }else {
            btnRemoveAds.SetActive(false);
        }
        int mScore = Logic.GetInstance().GetScore();
        int bestScore = Logic.GetInstance().GetBestScore();
        _stampAnim = stamp.GetComponent<Animator>();
        // Because of the mScore > 0 check, a score of zero never shows the stamp, even when it
        // ties the best score.
        if(mScore == bestScore && mScore > 0) {
            Invoke("ShowStamp", timeToShowStamp);
        }
        // The first check runs after one second and then every second, until TryGettingScores
        // cancels it.
        InvokeRepeating("TryGettingScores", 1.0f, 1.0f);
    }
    void ShowStamp() {
        _stampAnim.Play("NewStampShow");
    }
    void TryGettingScores()
    {
        if (FB.IsLoggedIn)
        {
            if (Logic.GetInstance().DidFinishPostingScore())
            {
                // CancelInvoke with no arguments cancels every pending Invoke on this component,
                // including a ShowStamp still waiting out timeToShowStamp.
                CancelInvoke();
                TelletixFacebook.QueryScores(ScoreCallback);
                notLoggedInText.SetActive(false);
            }
        }
        else
        {
            // Polling stops here, so logging in later while this menu stays enabled won't load
            // scores until OnEnable runs again.
            notLoggedInText.SetActive(true);
            CancelInvoke();
        }
    }
    void ProcessScores(IList<System.Object> scoreList)
    {
        int rank = 1; //Needed seperate value for rank, since enumerating startsat 0

        foreach (Transform child in scrollLists.transform)
        {
            // Destroy takes effect at the end of the frame, so old rows are still present while
            // the new ones are added below.
            Destroy(child.gameObject); //Clear the current scrolllist
        }

        foreach (IDictionary<string, object> entry in scoreList)
        {
            GameObject scoreEntry = Instantiate(scoreEntryPanel);
            scoreEntry.transform.SetParent(scrollLists.transform, false);
            ScoreEntry scoreComponenet = scoreEntry.GetComponent<ScoreEntry>();
            scoreComponenet.SetValues(entry, rank); //Pass the name, score and rank
            // Ranks follow list order, so the third entry gets rank 3.
            rank++;
        }
    }
    public void BuyNoAds() {
        Logic.GetInstance().BuyNoAds();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
