/*
 * Reverses ShowRetry by re-enabling tile dragging and the tutorial, hints, back and share buttons,
 * then hiding the retry overlay image.
 */
using UnityEngine;

/// <summary>
/// This command hides retry overlay on the game screen.
/// </summary>
public class HideRetry : MonoBehaviour
{
    public UnityEngine.UI.Image RetryImage;
    public UnityEngine.UI.Button TutorialButton;
    public UnityEngine.UI.Button HintsButton;
    public UnityEngine.UI.Button BackButton;
    public UnityEngine.UI.Button ShareButton;

    public DragToMatchWord TileGrid;

    public void Execute ()
    {
        // No field here is null-checked, so every reference must be assigned in the inspector.
        this.TileGrid.enabled = true;
        this.TutorialButton.enabled = true;
        this.HintsButton.enabled = true;
        this.BackButton.enabled = true;
        this.ShareButton.enabled = true;
        this.RetryImage.gameObject.SetActive(false);
    }
}
