/*
 * Puts the game screen into its retry state. It disables tile dragging and the tutorial, share,
 * hints and back buttons, then shows the retry overlay image.
 */
using UnityEngine;

/// <summary>
/// This command shows retry overlay on the game screen.
/// </summary>
public class ShowRetry : MonoBehaviour
{
    public DragToMatchWord TileGrid;
    public UnityEngine.UI.Button TutorialButton;
    public UnityEngine.UI.Button HintsButton;
    public UnityEngine.UI.Button BackButton;
    public UnityEngine.UI.Button ShareButton;
    public UnityEngine.UI.Image RetryImage;

    public void Execute ()
    {
        // Disabling the Button components stops them responding to clicks while the overlay is up;
        // HideRetry turns them back on.
        this.TileGrid.enabled = false;
        this.TutorialButton.enabled = false;
        this.ShareButton.enabled = false;
        this.HintsButton.enabled = false;
        this.BackButton.enabled = false;
        this.RetryImage.gameObject.SetActive(true);
    }
}
