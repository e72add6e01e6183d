/*
 * Checks guesses against the current level's word list and tracks which level words are still
 * missing. LevelStarted must run first to set Level and reset both lists. A new match is recorded,
 * counted in the persisted user data and may lead to a reward, and OnWordMatch reports every
 * attempt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models;

public class WordValidationService
{
    public event Action<string, bool> OnWordMatch;
    private static WordValidationService _instance;
    private WordValidationService ()
    {
    }

    public bool AllWordsMatched { get; private set; }
    public List<string> GuessedWords = new List<string>();
    public List<string> MissingWords = new List<string>();
    public Level Level { get; private set; }


    public static WordValidationService Instance{
        get {
            if (_instance == null) {
                _instance = new WordValidationService();
            }
            return _instance;
        }
    }

    public void ValidateWord(string word){
        bool isValid = false;
        // The match ignores case, so "cat" matches a level word "CAT".
        if (Level.Words.Contains (word, StringComparer.InvariantCultureIgnoreCase)) 
        {
            // A repeat of a word already found is reported as not valid.
            isValid = !GuessedWords.Contains (word, StringComparer.InvariantCultureIgnoreCase);
            if (isValid) {
                GuessedWords.Add (word);
                // MissingWords holds upper-cased copies, so the guess is upper-cased before it is
                // removed.
                MissingWords.Remove (word.ToUpperInvariant());
                PersistenceService.Instance.UpdateUserData((ref UserData u) => { u.FoundWordsCount++;});

                AchievementService.tryToReward();

            }
            // This is recomputed only when the word belongs to the level.
            AllWordsMatched = this.MissingWords.Count == 0;
        }
        if(OnWordMatch != null)
            this.OnWordMatch(word,isValid);
    }

    public void LevelStarted (Level level)
    {
        this.Level = level;
        this.GuessedWords = new List<string> ();
        this.MissingWords = new List<string>(level.Words.Select(w => w.ToUpperInvariant()));
        this.AllWordsMatched = false;
    }
}
