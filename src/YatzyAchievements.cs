/*
 * Reports platform achievements as fully complete once per id, and holds reports made before
 * social login in a pending list. Update polls the SocialLogin each frame; on the first frame with
 * a successful, authenticated login it starts a coroutine that flushes the pending ids, waits a
 * second, then loads achievements and their descriptions into the progress map. Report reads that
 * map so an achievement that already shows progress is not reported again, and queues ids whenever
 * login is not complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class YatzyAchievements : MonoBehaviour {

	public const string MyFirstYatzy = "ACHIEVEMENT_ID_MY_FIRST_YATZY";
	public const string AllSixes = "ACHIEVEMENT_ID_ALL_SIXES";
	public const string TheHardWay = "ACHIEVEMENT_ID_THE_HARD_WAY";
	public const string MissedOpportunity = "ACHIEVEMENT_ID_MISSED_OPPORTUNITY";
	public const string MyHouse = "ACHIEVEMENT_ID_MY_HOUSE";
	public const string GreyMatter = "ACHIEVEMENT_ID_GREY_MATTER";
	public const string PyrrhicVictory = "ACHIEVEMENT_ID_PYRRHIC_VICTORY";
	public const string GrandVictory = "ACHIEVEMENT_ID_GRAND_VICTORY";
	public const string FocusedEfforts = "ACHIEVEMENT_ID_FOCUSED_EFFORTS";
	public const string InAPinch = "ACHIEVEMENT_ID_IN_A_PINCH";
	public const string KingOfTheHill = "ACHIEVEMENT_ID_KING_OF_THE_HILL";
	public const string WithAVengeance = "ACHIEVEMENT_ID_WITH_A_VENGEANCE";

	/// <summary>
	/// Maps achievement id to percentCompleted and is rebuilt on each load; a missing id reads as
	/// 0.
	/// </summary>
	Dictionary<string,double> progress;
	public SocialLogin socialLogin;
	List<string> _achievements;
	/// <summary>
	/// Makes the flush-and-load coroutine start once per login; it is cleared on logout so a later
	/// login runs it again.
	/// </summary>
	bool runOnce;
	public bool IsLoaded;

	public YatzyAchievements() {
	}

	void Awake() 
	{
		runOnce = false;
		progress = new Dictionary<string, double>();
		_achievements = new List<string>();

		// Kept across scene loads so the pending list survives until login.
		DontDestroyOnLoad(this.gameObject);
	}

	// Update is called once per frame
	void Update () {

		if (socialLogin == null) {
			socialLogin = SocialLogin.GetSocialLogin ();
		} else {
			if (socialLogin.loginSuccesful && Social.Active.localUser.authenticated && !runOnce) {
				runOnce = true;
				StartCoroutine (OnSocialLoginSucceeded());
			} else if (!socialLogin.loginSuccesful) {
				// Logged out, so the next login reports what was queued meanwhile.
				runOnce = false;
			}
		}
	}

	IEnumerator OnSocialLoginSucceeded() {
		for (int i = 0; i < _achievements.Count; i++) {
			string id = _achievements [i];
			Social.ReportProgress (id, 100, (bool success) => {
				Debug.Log("Achievement id " + id + " success " + success);
			});
		}
		// The loop and this Clear both run before the first yield, so no Report call can add an id
		// in between and lose it.
		_achievements.Clear ();

		yield return new WaitForSeconds (1);
		Debug.Log ("---->Start Loading Achievements");
		Social.Active.LoadAchievements((achievements)=>{
			Social.Active.LoadAchievementDescriptions((descriptions)=>{
				// The descriptions are loaded, but only the achievements array is used.
				AchievementsLoaded(achievements);
			});
		});
	}

	void AchievementsLoaded (IAchievement[] achievements)
	{
		if (achievements == null) {
			return;
		}
		Debug.Log("-----> Achievements. Callback received. Ach: " + achievements.Length);
		progress = new Dictionary<string,double>();
		foreach (IAchievement achievement in achievements) {
			if (achievement != null) {
				progress.Add(achievement.id,achievement.percentCompleted);
			}
		}
		IsLoaded = true;
	}

	private double GetPercentCompleted(string achievementid)
	{
		double progess = 0;
		// On a miss TryGetValue leaves progess at 0, so an unknown id counts as not yet earned;
		// the warning is logged only once login has succeeded.
		if (!progress.TryGetValue(achievementid, out progess)) {
			if (socialLogin != null && socialLogin.loginSuccesful) {
				Debug.LogWarning ("Cannot find " + achievementid);
			}
		}
		return progess;
	}

	public void AchievementReported(bool success)
	{
		Debug.Log("AchievementReported " + success);
	}



	public void Report(string achievementId)
	{
		if (socialLogin == null) {
			socialLogin = SocialLogin.GetSocialLogin ();
		}

		if (socialLogin == null) {
			return;
		}

		if (socialLogin.loginSuccesful && Social.localUser.authenticated) {
			// Only ids with no recorded progress are reported, at 100 percent; before achievements
			// finish loading every id reads 0 and is reported.
			if (GetPercentCompleted (achievementId) <= 0) {
				Social.ReportProgress(achievementId, 100, AchievementReported); 
			}
		} else {
			// Repeated calls add the id again, so it is reported once per call when the list is
			// flushed.
			_achievements.Add(achievementId);
		}
	}



}
