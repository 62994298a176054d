/*
 * Maps game-wide achievement ids to platform ids and reports progress through Unity's Social API.
 * Start fills the lookup tables, so it must run before any report.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsInfo : MonoBehaviour {
	public String[] achievementsIds;
	public String[] iOSIds;
	public String[] androidIds;
	Dictionary<String, String> translationIOS;
	Dictionary<String, String> translationAndroid;

	/// <summary>
	/// Pairs by position: achievementsIds[i] maps to androidIds[i] and iOSIds[i], so both platform
	/// arrays need at least as many entries. A repeated id keeps its last pairing.
	/// </summary>
	void Start() {
		translationIOS = new Dictionary<String, String>();
		translationAndroid = new Dictionary<String, String>();
		int achievementNumber = 0;
		foreach (String achievementId in achievementsIds) {
			translationAndroid[achievementId] = androidIds[achievementNumber];
			translationIOS [achievementId] = iOSIds [achievementNumber];
			achievementNumber++;
		}
	}

	String GetIOSAchievementWithId(String achievementId) {
		return translationIOS[achievementId];
	}

	String GetAndroidAchievementWithId(String achievementId) {
		return translationAndroid[achievementId];
	}

	/// <summary>
	/// Returns the Android mapping. An id missing from achievementsIds throws KeyNotFoundException.
	/// </summary>
	String GetPlatformSpecificAchievementId(String achievementId) {
		return GetAndroidAchievementWithId(achievementId);
	}

	public void UnlockAchievementWithId(String achievementId) {
		ReportProgressForAchievementId(100.0f, achievementId);
	}

	public void ReportProgressForAchievementId(float progress, String achievementId) {
		String specificId = GetPlatformSpecificAchievementId(achievementId);
		Social.ReportProgress(specificId, progress, success => {});
	}
}
