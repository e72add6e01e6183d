/*
 * Reverses ShowShareStep by re-enabling tile dragging and the tutorial, hints, back and retry
 * buttons, then hiding the share step image.
 */
using UnityEngine;

/// <summary>
/// This command hides sharing step overlay on the game screen.
/// </summary>
public class HideShareStep : MonoBehaviour
{
    public UnityEngine.UI.Button TutorialButton;
    public UnityEngine.UI.Button HintsButton;
    public UnityEngine.UI.Button BackButton;
    public UnityEngine.UI.Button RetryButton;

    public DragToMatchWord TileGrid;
    public UnityEngine.UI.Image ShareStepImage;

    public void Execute ()
    {
        // Unlike the close commands, TileGrid is not null-checked here, so it must be assigned.
        this.TileGrid.enabled = true;
        this.TutorialButton.enabled = true;
        this.HintsButton.enabled = true;
        this.BackButton.enabled = true;
        this.RetryButton.enabled = true;
        this.ShareStepImage.gameObject.SetActive(false);
    }
}
