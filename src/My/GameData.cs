using System.IO;
using System.Text.Json;
using UnityEngine;

namespace My {
	/// <summary>
	/// The object "GameData" of the start scene: starts the game (LF2b_Canvas), passes it the keys
	/// and runs its frame each Update, plays music and effects through the AudioSources on this
	/// object (the first music, the second effects) and keeps SaveData.
	/// </summary>
	public class GameData : MonoBehaviour {
		public static bool DEBUG = false;
		public static int APPVERSION = 1;
		/// <summary>
		/// The save slot the game in play was loaded from or saved to; -1 a new game.
		/// </summary>
		public static int saveindexnow = -1;

		public SaveData sd;
		public LF2b_Canvas canvas;

		static GameData me;
		AudioSource[] aS;
		static JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

		void Start () {
			me = this;
			aS = GetComponents<AudioSource> ();
			string p = sdPath ();
			if (File.Exists (p)) {
				sd = JsonSerializer.Deserialize<SaveData> (File.ReadAllText (p), json);
			} else {
				sd = new SaveData ();
			}
			canvas = new LF2b_Canvas ();
			canvas.exe ();
		}
		void Update () {
			InputKey.input ();
			canvas.gamesene ();
		}
		static string sdPath () {
			return Application.persistentDataPath + "/savedata.json";
		}
		/// <summary>
		/// Writes SaveData's fields as a JSON text.
		/// </summary>
		public void save () {
			File.WriteAllText (sdPath (), JsonSerializer.Serialize (sd, json));
		}

		/// <summary>
		/// Plays the music clip at path (without extension) in a loop.
		/// </summary>
		public static void BGM (string path) {
			me.aS[0].clip = Resources.Load<AudioClip> (path);
			me.aS[0].loop = true;
			me.aS[0].Play ();
		}
		public static void SE (string path) {
			me.aS[1].clip = Resources.Load<AudioClip> (path);
			me.aS[1].Play ();
		}
		// The effect numbers of Sound.SE: 0 decide, 1 cursor, 2 cancel.
		public static void seOK () {
			SE (Etc.getRootPath () + "se0");
		}
		public static void seSelect () {
			SE (Etc.getRootPath () + "se1");
		}
		public static void seCancel () {
			SE (Etc.getRootPath () + "se2");
		}

		// The ranking keys shared with the server, from the settings.
		public static string getCakeK () {
			return System.Environment.GetEnvironmentVariable ("LF2B_CAKE_K");
		}
		public static string getCakeF () {
			return System.Environment.GetEnvironmentVariable ("LF2B_CAKE_F");
		}
		public static string getCakeS () {
			return System.Environment.GetEnvironmentVariable ("LF2B_CAKE_S");
		}
	}
}
