/*
 * Static wrapper over PlayGamesPlatform.Instance. Achievement progress and leaderboard scores are
 * passed straight through, and their outcome is only logged. Cloud saves move the whole string
 * from csDataSaveLoadController under the one slot name mSaveName. Loading is asynchronous, so the
 * data reaches LoadDataSort only inside the callback.
 */
using UnityEngine;
using GooglePlayGames;

//구글플레이 게임서비스 (업적, 리더보드, 클라우드 저장)
public static class csGoogleplayGameServiceManager {

	static string mSaveName = "SaveData";

	public static void GoogleAchievement(float _percent, string _id){

		PlayGamesPlatform.Instance.ReportProgress(_id, _percent, (bool _success) => {
			Debug.Log("GoogleAchievement " + _id + " : " + _success);
		});
	}

	public static void SendLeaderBoardScore(int _score, string _id){

		PlayGamesPlatform.Instance.ReportScore(_score, _id, (bool _success) => {
			Debug.Log("SendLeaderBoardScore " + _id + " : " + _success);
		});
	}

	public static void SaveToCloud(){

		string _data = csDataSaveLoadController.GetInstance().GetSaveData();

		// The result is only logged, so a failed save is neither retried nor reported to the
		// player.
		PlayGamesPlatform.Instance.SaveGame(mSaveName, _data, (bool _success) => {
			Debug.Log("SaveToCloud : " + _success);
		});
	}

	public static void LoadFromCloud(){

		PlayGamesPlatform.Instance.LoadGame(mSaveName, (bool _success, string _data) => {
			Debug.Log("LoadFromCloud : " + _success);
			// Nothing saved, or a reset save, comes back empty and loads nothing.
			if(_data != string.Empty)
			{
				csDataSaveLoadController.GetInstance().LoadDataSort(_data);
			}
		});
	}
}
