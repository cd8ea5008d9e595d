// Stands in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform, BasicApi.PlayGamesClientConfiguration):
// a local user that signs in at once (no real account); achievements, leaderboard scores and saved games
// kept in files under Application.persistentDataPath, so a restart keeps them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		static PlayGamesPlatform _instance = null;
		public static bool DebugLogEnabled { get; set; }

		PlayGamesLocalUser mLocalUser = new PlayGamesLocalUser();

		public static PlayGamesPlatform Instance {
			get {
				if (_instance == null) {
					_instance = new PlayGamesPlatform();
				}
				return _instance;
			}
		}

		/// <summary>
		/// The configuration is ignored here, and the Builder keeps no settings. The real plugin
		/// builds its client from this configuration.
		/// </summary>
		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration _config) {
			if (_instance == null) {
				_instance = new PlayGamesPlatform();
			}
		}

		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser {
			get { return mLocalUser; }
		}

		public void SignOut() {
			mLocalUser.mAuthenticated = false;
		}

		//-- no account behind the local user: no token, no e-mail --//
		public string GetToken() {
			return string.Empty;
		}

		public string GetUserEmail() {
			return string.Empty;
		}

		/// <summary>
		/// The real plugin opens the leaderboard screen. This stub only logs each recorded board
		/// and its best value.
		/// </summary>
		public void ShowLeaderboardUI() {
			Dictionary<string, double> scores = Records("Scores");
			Debug.Log("PlayGames leaderboard UI : " + scores.Count + " boards");
			foreach (string board in scores.Keys) {
				Debug.Log("PlayGames leaderboard " + board + " : " + scores[board]);
			}
		}

		public void ReportProgress(string _id, double _percent, Action<bool> _callback) {
			bool result = mLocalUser.mAuthenticated;
			if (result) {
				Record("Achievements", _id, _percent);
			}
			Debug.Log("PlayGames achievement " + _id + " " + _percent + " : " + result);
			if (_callback != null) {
				_callback(result);
			}
		}

		public void ReportScore(long _score, string _board, Action<bool> _callback) {
			bool result = mLocalUser.mAuthenticated;
			if (result) {
				Record("Scores", _board, _score);
			}
			Debug.Log("PlayGames score " + _board + " " + _score + " : " + result);
			if (_callback != null) {
				_callback(result);
			}
		}

		//-- achievement id -> percent, leaderboard id -> best score: one "id value" a line --//
		string RecordPath(string _kind) {
			return Path.Combine(Application.persistentDataPath, "PlayGames_" + _kind + ".txt");
		}

		Dictionary<string, double> Records(string _kind) {
			Dictionary<string, double> list = new Dictionary<string, double>();
			if (File.Exists(RecordPath(_kind))) {
				foreach (string line in File.ReadAllLines(RecordPath(_kind))) {
					int at = line.LastIndexOf(' ');
					list[line.Substring(0, at)] = double.Parse(line.Substring(at + 1), CultureInfo.InvariantCulture);
				}
			}
			return list;
		}

		//-- keeps the higher value --//
		void Record(string _kind, string _id, double _value) {
			Dictionary<string, double> list = Records(_kind);
			if (!list.ContainsKey(_id) || list[_id] < _value) {
				list[_id] = _value;
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, double> pair in list) {
					lines.Add(pair.Key + " " + pair.Value.ToString(CultureInfo.InvariantCulture));
				}
				File.WriteAllLines(RecordPath(_kind), lines);
			}
		}

		string SavedGamePath(string _name) {
			return Path.Combine(Application.persistentDataPath, "SavedGame_" + _name + ".txt");
		}

		public void SaveGame(string _name, string _data, Action<bool> _callback) {
			bool result = mLocalUser.mAuthenticated;
			if (result) {
				File.WriteAllText(SavedGamePath(_name), _data);
			}
			Debug.Log("PlayGames save " + _name + " : " + result);
			if (_callback != null) {
				_callback(result);
			}
		}

		//-- false and "" when signed out or nothing was saved under that name --//
		public void LoadGame(string _name, Action<bool, string> _callback) {
			bool result = mLocalUser.mAuthenticated && File.Exists(SavedGamePath(_name));
			string data = result ? File.ReadAllText(SavedGamePath(_name)) : string.Empty;
			Debug.Log("PlayGames load " + _name + " : " + result);
			_callback(result, data);
		}
	}

	public class PlayGamesLocalUser : ILocalUser {
		public bool mAuthenticated = false;
		Texture2D mImage = new Texture2D(1, 1);

		public void Authenticate(Action<bool> _callback) {
			mAuthenticated = true;
			_callback(true);
		}

		public bool authenticated {
			get { return mAuthenticated; }
		}

		/// <summary>
		/// The name and id come from the machine's user account rather than a Play Games player
		/// profile.
		/// </summary>
		public string userName {
			get { return Environment.UserName; }
		}

		public string id {
			get { return Environment.UserName; }
		}

		public Texture2D image {
			get { return mImage; }
		}
	}
}

namespace GooglePlayGames.BasicApi {
	public struct PlayGamesClientConfiguration {
		public class Builder {
			public Builder EnableSavedGames() {
				return this;
			}

			public PlayGamesClientConfiguration Build() {
				return new PlayGamesClientConfiguration();
			}
		}
	}
}
