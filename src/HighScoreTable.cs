/*
 * Keeps up to 20 best times, fastest first, on a persistent object and in a binary file under the
 * persistent data path. The instance stored in Awake is the one all the static methods use, and it
 * survives scene loads. The file is read in Awake and rewritten after each insert. With no
 * instance, the static methods return false, null or zero.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;

public class HighScoreTable : MonoBehaviour {

	[Serializable]
	private class Entry {
		public string name;
		public float time;
		public Entry(string name, float time) {
			this.name = name;
			this.time = time;
		}
	}

	private const string SAVE_FILE = "/highscores.bsd";
	/// <summary>
	/// Lower times rank higher; once the list passes this count, the slowest entry is dropped.
	/// </summary>
	private const int MAX_ENTRIES = 20;
	
	private static HighScoreTable gInstance;
	
	public static bool IsHighScore(float time) {
		if (gInstance != null) {
			return gInstance.IsHighScoreInternal(time);
		}
		
		return false;
	}
	
	public static string GetHighScoreName() {
		if (gInstance != null && gInstance.highScore != null) {
			return gInstance.highScore.name;
		}
		
		return null;
	}
		
	public static float GetHighScoreTime() {
		if (gInstance != null && gInstance.highScore != null) {
			return gInstance.highScore.time;
		}
		
		return 0;
	}
	
	public static bool AddHighScore(string name, float time) {
		if (gInstance != null && gInstance.IsHighScoreInternal(time)) {
			gInstance.AddEntry(name, time);
			return true;
		}
		
		return false;
	}

	private List<Entry> _entries;
	
	/// <summary>
	/// Index 0 holds the fastest time because AddEntry keeps the list sorted in ascending order.
	/// </summary>
	private Entry highScore {
		get {
            Entry score;
			lock (_entries) {
				if (_entries.Count > 0) {
					score = _entries[0];
				} else {
					score = null;
				}
			}
			return score;
		}
	}

	void Awake() {
		if (gInstance != null && gInstance != this) {
			Destroy(gameObject);
		} else {
			gInstance = this;
		}
		
		LoadHighScores();
		DontDestroyOnLoad(gameObject);
	}

	private void LoadHighScores() {
		if (File.Exists(Application.persistentDataPath + SAVE_FILE)) {
			_entries = new List<Entry>();
			// The file holds an Int32 count followed, for each entry, by a length-prefixed string
			// and a Single, matching what SaveHighScores writes.
			using (BinaryReader reader = new BinaryReader(File.Open(Application.persistentDataPath + SAVE_FILE, FileMode.Open))) {
				try {
					int count = reader.ReadInt32();
					// A count outside 0..20 leaves the list empty; a short or unreadable file
					// throws IOException, and the catch clears whatever was read.
					if (count >= 0 && count <= MAX_ENTRIES) {
						for (int i = 0; i < count; i++) {
							string entryName = reader.ReadString();
							float entryTime = reader.ReadSingle();
							_entries.Add(new Entry(entryName, entryTime));
						}
					}
				} catch (IOException) {
					_entries.Clear();
				} catch (FormatException) {
					_entries.Clear();
				}
			}
		} else {
			_entries = new List<Entry>();
			// On the first run, this creates the file with a count of zero.
			SaveHighScores();
		}
	}
	
	private void SaveHighScores() {
		using (BinaryWriter writer = new BinaryWriter(File.Create(Application.persistentDataPath + SAVE_FILE))) {
			writer.Write(_entries.Count);
			foreach (Entry entry in _entries) {
				// Null names are written as empty strings because BinaryWriter cannot write a null
				// string.
				writer.Write(entry.name ?? string.Empty);
				writer.Write(entry.time);
			}
		}
	}
	
	private bool IsHighScoreInternal(float time) {
		bool ret;
		lock (_entries) {
			// A time qualifies while there is room, or when it is strictly faster than the slowest
			// entry; matching the slowest time does not qualify once the table is full.
			ret = _entries.Count < MAX_ENTRIES  || _entries[_entries.Count - 1].time > time;
		}
		
		return ret;
	}

	private void AddEntry(string name, float time) {
		lock (_entries) {
			bool inserted = false;
			// The new entry goes before the first strictly slower one, so an equal time lands
			// after existing ones; for example, adding 30 to [20, 30, 40] gives [20, 30, 30, 40].
			for (int i = 0; !inserted && i < _entries.Count; i++) {
				if (_entries[i].time > time) {
					_entries.Insert(i, new Entry(name, time));
					inserted = true;
				}
			}
			
			if (!inserted) {
				_entries.Add(new Entry(name, time));
			}
			
			// Each call adds one entry, so removing one entry brings the count back to at most 20.
			if (_entries.Count > MAX_ENTRIES) {
				_entries.RemoveAt(_entries.Count - 1);
			}
		}
		
		// Every insert rewrites the whole file.
		SaveHighScores();
	}
}
