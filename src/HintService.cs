using System;
using System.Collections.Generic;
using Models;
using Words;
using Words.Commands;

/// <summary>
/// Keeps the count of hints available and how many letters have been revealed for each missing word
/// in the current level.
/// </summary>
public class HintService {
	private static HintService _instance;

	public event Action<string,int> OnHintUsed;

	private int _hintsAvailable;
	private Dictionary<string, int>  _wordsToHintDictionary = new Dictionary<string, int>();

	private HintService() {
	}

	public static HintService Instance {
		get {
			if (_instance == null) {
				CreateInstance();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The count is loaded from saved user data once, on first use of Instance.
	/// </summary>
	private static void CreateInstance() {
		_instance = new HintService();
		_instance._hintsAvailable = PersistenceService.Instance.LoadUserData ().Hints;
		TrackUserData.UpdateUserData();
	}

	/// <summary>
	/// Replays the hints already bought for this level with a null level, so revealed letters come
	/// back without spending hints or raising OnHintUsed.
	/// </summary>
	public void Reset() {
		_wordsToHintDictionary = new Dictionary<string, int> ();

		//Check if we already used hints in this level to show in the same state even if it goes in and out the level
		var currentGameData = PersistenceService.Instance.LoadCurrentGameData();
		var level = NavigationService.Instance.SceneData as Level;

		if (level == null) 
		{
			return;
		}

		// Keys are the level index as a string, matching the key written in UseHint.
		var key = string.Empty + level.Index;
		var count = 0;
		if (currentGameData.HintsPurchased != null && currentGameData.HintsPurchased.ContainsKey(key))
		{
			count = currentGameData.HintsPurchased[key];
		}
		
		for (var i = 0; i < count; i++) 
		{
			UseHint (null);
		}
	}

	public void UpdateHints() {
		_hintsAvailable = PersistenceService.Instance.LoadUserData ().Hints;
		var usedHint = CommandCenter.Find<UsedHint>();
		if (usedHint != null) {
			usedHint.Execute(_hintsAvailable);
		}
		TrackUserData.UpdateUserData();

		// No hints, lets schedule local notifications for the user :)
		if (_hintsAvailable == 0) {
			if (!PersistenceService.Instance.LoadUserData ().AskedForNotifictions) {
				LocalNotificationService.AskForPermissions ();
			}
			LocalNotificationService.ScheduleNotifications();
		}
	}

	public void AwardHints(int hintAmount) {
		PersistenceService.Instance.UpdateUserData ((ref UserData u) => {
			u.Hints += hintAmount;
		});

		Instance.UpdateHints ();
	}

	public void UseHint(Level level) {

		var missingWords = WordValidationService.Instance.MissingWords;
		var guessedWords = WordValidationService.Instance.GuessedWords;

		// Only perform this if I don't have anything already, and don't allow to retrieve a whole word
		// otherwise this could go forever!
		if (_wordsToHintDictionary.Count == 0) {
			foreach(var missingWord in missingWords) {
				_wordsToHintDictionary.Add(missingWord, 0);
			}
		} else if (_wordsToHintDictionary.Count > 0 && guessedWords.Count > 0) {
			foreach(var guessedWord in guessedWords) {
				_wordsToHintDictionary.Remove (guessedWord);
			}
		}

		// Find the active hint we should use, based on the NUMBER of letters we have!
		var hintsUsed = int.MaxValue;
		string selectedWord = null;
		foreach(var missingWordAndHints in _wordsToHintDictionary) {
			if (missingWordAndHints.Value < hintsUsed && missingWordAndHints.Key.Length > missingWordAndHints.Value) {
				hintsUsed = missingWordAndHints.Value;
				selectedWord = missingWordAndHints.Key;
			}
		}

		if (selectedWord != null) {
			// Use Hint if available, and have a level!
			if(_hintsAvailable > 0 && level != null) {
				_wordsToHintDictionary[selectedWord]++;
				// A hint is only spent and saved when something listens to OnHintUsed; otherwise
				// the count rises with nothing spent.
				if (OnHintUsed != null) {

					// Track the use of hint!
					TrackEvent.Hint.UsedHint(level);

					_hintsAvailable--;
					OnHintUsed(selectedWord, _wordsToHintDictionary[selectedWord]);
					PersistenceService.Instance.UpdateUserData((ref UserData u) => {
						u.Hints = _hintsAvailable;
					});
					PersistenceService.Instance.UpdateCurrentGameData((ref CurrentGameData data) => {
						data.HintsUsed ++;
						
						if (data.HintsPurchased == null) 
						{
							data.HintsPurchased = new Dictionary<string, int>();
						}

						var key = level.Index + string.Empty;
						var count = 0;
						if (!data.HintsPurchased.ContainsKey(key)) 
						{
							data.HintsPurchased.Add (key, count);
						} 
						else 
						{
							count = data.HintsPurchased[key];
						}	

						count ++;
						data.HintsPurchased[key] = count;
					});

					UpdateHints ();
				}
			}

			// For the coin hint cost calcualtion
			else if(level == null) {
				_wordsToHintDictionary[selectedWord]++;
			} 

			// No hints for you, request store to show up!
			else {
				CommandCenter.Find<ShowHintStore>().Execute(true);
			}

		}
	}

	public void RequestForHintedWords() {
		if (OnHintUsed == null) {
			return;
		}
		foreach(var item in _wordsToHintDictionary) {
			OnHintUsed(item.Key, item.Value);
		}
	}

	/**
      * Query the number of hints consumed 
      */
	public int HintForWord(string missingWord) {

		if (!_wordsToHintDictionary.ContainsKey (missingWord)) {
			return 0;
		}

		var hint = _wordsToHintDictionary [missingWord];

		// The count never goes below zero here, so this returns the stored count or 0.
		if (hint > 0) {
			return hint;
		}

		return 0;
	}

}
