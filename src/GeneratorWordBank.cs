/*
 * Loads every line of a locale's dictionary file, buckets the lines by character length, and
 * returns a random word of a requested length. Changing the locale discards the buckets and
 * reloads them.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Words;
using UnityEngine;

public class GeneratorWordBank
{

	private string Locale;
	/// <summary>
	/// The key is the line length; each list keeps file order and duplicates.
	/// </summary>
	private Dictionary<int, List<string>> WordsByLength = new Dictionary<int, List<string>>();


	public GeneratorWordBank(string locale) {
		Locale = locale;
		LoadWords();
	}

	public string GetRandomWord(int length) {
		if (WordsByLength.ContainsKey(length)) {
			List<string> words = WordsByLength[length];
	
			// The int overload's upper bound is exclusive, so the index stays within 0..Count-1.
			var randomIndex = UnityEngine.Random.Range(0, words.Count());
			var element = words.ElementAtOrDefault(randomIndex);
			return element;
		}
		// Returned when no word has that length.
		return null;
	}

	public void LoadWords () {

		// The relative path resolves against the process working directory; a missing file throws
		// from ReadAllLines.
		string[] allLines = File.ReadAllLines("Assets/Resources/Config/" + Locale + "/dictionary.txt");
		UnityEngine.Debug.Log("collection count: " + allLines.Count());

		foreach(var element in allLines) {
			var wordLength = element.Length;
			List<string> words;
			bool containsKey = WordsByLength.ContainsKey(wordLength);
			if (containsKey) {
				words = WordsByLength[wordLength];
			} else {
				words = new List<string>();
				WordsByLength[wordLength] = words;
			}
			words.Add(element);
		}

	}

	public void ChangeLocale (string newLocale) {
		Locale = newLocale;
		// Clearing first keeps words from the old locale out of the buckets.
		WordsByLength.Clear();
		LoadWords();
	}

}
