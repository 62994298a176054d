/*
 * Shows a score list from Facebook when the user is logged in, or a localized login prompt
 * otherwise. On each enable the menu queries scores, and the callback rebuilds the scroll list
 * from the returned data.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardMenu : MonoBehaviour
{

	public GameObject scoreEntryPanel;

	public GameObject scrollLists;
	public GameObject notLoggedInTextObj;
	public Text notLoggedInText;
	public Text titleText;

	// Use this for initialization
	void Start ()
	{
	
	}

	void ScoreCallback (IGraphResult r)
	{
		if (r.ResultDictionary != null) {
			// Expects the response's "data" entry to be a list of per-player dictionaries.
			var list = r.ResultDictionary ["data"] as IList<object>;
			ProcessScores (list);
		} else {
			FacebookLogger.Warn ("Failed to load permissions for access token");
		}
	}

	void OnEnable ()
	{
		// Runs each time the menu is shown, so scores are fetched again on every visit.
		if (FB.IsLoggedIn) {
			TelletixFacebook.QueryScores (ScoreCallback);
			notLoggedInTextObj.SetActive (false);
		}else{
			notLoggedInTextObj.SetActive (true);
		}
		UpdateTexts ();
	}

	void UpdateTexts ()
	{
		LanguageManager.Instance.SetText (ETEXT_TAG.LOGIN_TO_COMPARE, notLoggedInText);
	}

	void ProcessScores (IList<object> scoreList)
	{
		int rank = 1;

		// Clears earlier entries so repeated queries don't stack rows.
		foreach (Transform child in scrollLists.transform) {
			Destroy (child.gameObject);
		}

		foreach (IDictionary<string,object> data in scoreList) {
			GameObject obj = Instantiate (scoreEntryPanel);
			obj.transform.SetParent (scrollLists.transform, false);
			ScoreEntry entry = obj.GetComponent<ScoreEntry> ();
			// Ranks follow the order the list arrives in, starting at 1.
			entry.SetValues (data, rank);
			rank++;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void GoToMainMenu ()
	{
		ButtonClicker.PlayClickSound ();
		Logic.GetInstance ().Reload ();

	}
}
