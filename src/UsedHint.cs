/*
 * Fills the localized Game.HintsLeft format string with the remaining hint count and shows it in
 * the hint label.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Words.Commands;

public class UsedHint : MonoBehaviour
{
    public Text HintText;

    public void Execute(int hintsLeft)
    {
        HintText.text = string.Format(LanguageManager.Instance.GetTextValue("Game.HintsLeft"), hintsLeft);
    }
}
