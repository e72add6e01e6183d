/*
 * Collects letters into the word being built, shared through one lazily created instance. After
 * each add, undo or completion it raises OnWordChanged with the current joined word. Complete
 * returns the word and then clears the buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class WordPreviewService
{
    public event Action<string> OnWordChanged;

    private static WordPreviewService _instance;

    private List<string> selectedLetters;

    private WordPreviewService()
    {
        selectedLetters = new List<string>();
    }


    public static WordPreviewService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WordPreviewService ();
            }
            return _instance;
        }
    }

    public string Word
    {
        get {
            // Letters are joined with no separator: "C", "A", "T" gives "CAT", and an empty list
            // gives an empty string.
            return string.Join (string.Empty, selectedLetters.ToArray ()); 
        }
    }

    public void NewLetter(string letter)
    {
        selectedLetters.Add (letter);

        if (OnWordChanged != null) 
        {
            OnWordChanged (Word);
        }
    }

    public void UndoLastLetter()
    {
        var lastLetterIndex = selectedLetters.Count - 1;
        // Undo on an empty buffer does nothing and raises no event.
        if (lastLetterIndex >= 0) 
        {
            selectedLetters.RemoveAt (lastLetterIndex);
            if (OnWordChanged != null) 
            {
                OnWordChanged (Word);
            }
        }
    }

    public string Complete()
    {
        var result = Word;
        selectedLetters.Clear ();
        if (OnWordChanged != null) 
        {
            // Subscribers receive an empty word here, while the finished word goes back to the
            // caller.
            OnWordChanged (Word);
        }

        return result;
    }
}
