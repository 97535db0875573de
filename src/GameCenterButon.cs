using UnityEngine;

/// <summary>
/// Reports the social platform achievements.
/// </summary>
public class GameCenterButon : MonoBehaviour {
	// Saved path length that completes a draw achievement.
	const float DrawGoal = 100;

	/// <summary>
	/// Each character's draw achievement is its saved total path length as a percent of DrawGoal,
	/// capped at 100.
	/// </summary>
	public static void CheckAndSetDrawAchievments(){
		reportDrawProgress(C.Achievment_gluondraw100,		"Gluon");
		reportDrawProgress(C.Achievment_muondraw100,		"Muon");
		reportDrawProgress(C.Achievment_neutrinodraw100,	"Neutrino");
	}

	static void reportDrawProgress(string achievmentId, string playerName){
		float progress = Mathf.Min(SaveManager.GetPlayersGlobalPathLength(playerName) / DrawGoal * 100, 100);
		Social.ReportProgress(achievmentId, progress, success =>
			Debug.Log("Achievement " + achievmentId + " at " + progress.ToString("0") + "%" + (success ? " reported" : " not reported")));
	}
}
