/*
 * Lays out the level's target words as word previews packed into rows, keyed by upper-case word,
 * and fills in hinted letters. Start builds the panel from WordValidationService's level, then
 * asks HintService for the hinted words. Hint results arrive through OnHintUsed, which is
 * subscribed only while the panel is enabled. ResetWithLevel rebuilds the rows for a new level,
 * and GetWordPreview and GetTilesForWord look words up in any casing.
 */
using Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TargetWordsPanel : MonoBehaviour {

	Dictionary<string, SingleWordPreview> _targetWords;
	UnityEngine.Object _rowPrefab;
	UnityEngine.Object _singleWordPrefab;

	public GameObject SceneController;

	bool _showParticlesOnHintUsed = false;

	void Awake () {
		_targetWords = new Dictionary<string, SingleWordPreview> ();
		_rowPrefab = Resources.Load ("Prefabs/WordPreviewRow");
		_singleWordPrefab = Resources.Load ("Prefabs/WordPreview");
	}

	void Start () {
		var level = WordValidationService.Instance.Level;
		// populate panel with letters
		if (level != null) {
			Populate (level);
		}

		// Any OnHintUsed calls made during this request see the flag as false, so they set letters
		// without particles; later hints burst.
		_showParticlesOnHintUsed = false;
		HintService.Instance.RequestForHintedWords ();
		_showParticlesOnHintUsed = true;
	}

	void Populate (Level level) {
		if (_targetWords != null) {
			DestroyAllChildren ();
		}

		GameObject currentRow = AddNewRow ();
		int charsInCurrentRow = 0;
		int maxCharsInRow = 10;
		// Row capacity grows with the word count: 8 or more words allow 14 characters, 5 to 7
		// allow 12, and fewer allow 10.
		if (level.Words.Count () >= 8) {
			maxCharsInRow = 14;
		} else if (level.Words.Count () >= 5) {
			maxCharsInRow = 12;
		} else if (level.Words.Count () >= 3) {
			maxCharsInRow = 10;
		}
		foreach (var word in level.Words) {
			bool isFirstInRow = charsInCurrentRow == 0;
			// A word needs its length plus one separating character, and the first word in a row
			// is always placed even if it is longer than the limit; for example, with a limit of
			// 10 and 6 characters used, a 4-letter word needs 11 and starts a new row.
			bool hasSpaceInRow = charsInCurrentRow + 1 + word.Length <= maxCharsInRow;
			if (!isFirstInRow && !hasSpaceInRow) {
				currentRow = AddNewRow ();
				charsInCurrentRow = 0;
			}

			var singleWord = Instantiate (_singleWordPrefab) as GameObject;
			var wordComponent = singleWord.GetComponent<SingleWordPreview> ();
			wordComponent.LetterCount = word.Length;
			wordComponent.Populate ();
			singleWord.transform.SetParent (currentRow.transform, false);
			// The first word in a row adds no separator.
			charsInCurrentRow += (charsInCurrentRow == 0 ? 0 : 1) + word.Length;

			// A repeated word overwrites the earlier entry, but both previews stay in the rows.
			_targetWords [word.ToUpper()] = wordComponent;
		}
	}

	public List<GameObject> GetTilesForWord(string targetWord) {
        var tileList = new List<GameObject>();

		var wordPreview = GetWordPreview (targetWord);

        foreach(var tile in wordPreview.OrderedTiles())
        {
            tileList.Add(tile);
        }

        return tileList;
    }

    public SingleWordPreview GetWordPreview (string targetWord) {
    	// An unknown word throws KeyNotFoundException.
    	var wordPreview = _targetWords [targetWord.ToUpper ()];

		return wordPreview;
    }

	void OnEnable () {
		HintService.Instance.OnHintUsed += OnHintUsed;
	}

	void OnDisable () {
		HintService.Instance.OnHintUsed -= OnHintUsed;
	}

	public void OnHintUsed (string wordHinted, int numHintedChars) {
		// Unlike GetWordPreview, this does not upper-case the hinted word, so it must already
		// match a stored key; numHintedChars must not exceed the word's length.
		if (_targetWords.ContainsKey (wordHinted)) {
			var wordPreview = _targetWords [wordHinted];
			char[] wordChars = wordHinted.ToCharArray ();
			for (int i = 0; i < numHintedChars; i++) {
				var letter = wordChars [i].ToString ();
				var isLastHinted = (i == (numHintedChars - 1));
				var burstParticles = isLastHinted && _showParticlesOnHintUsed;
				wordPreview.SetLetterAtPosition (letter, i, purchased: true, burstParticles: burstParticles);
			}
		} else {
			Debug.LogError ("Word " + wordHinted + " could not be found in preview panel. Words are " + string.Join ("," , _targetWords.Keys.ToArray ()));
		}
	}

	public void ResetWithLevel (Level level) {
		DestroyAllChildren ();
		Populate (level);
	}

	GameObject AddNewRow () {
		var row = Instantiate (_rowPrefab) as GameObject;
		row.transform.SetParent (gameObject.transform, false);
		return row;
	}

	void DestroyAllChildren () {
		while (transform.childCount > 0) {
			Transform child = transform.GetChild (0);
			// Detaching the child first lets the loop end, because Destroy only takes effect at
			// the end of the frame and childCount would otherwise not drop.
			child.SetParent (null);
			Destroy (child.gameObject);
		}
		_targetWords.Clear ();
	}
}
