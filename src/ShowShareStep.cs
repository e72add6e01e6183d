/*
 * Puts the game screen into its share-step state. It disables tile dragging and the tutorial,
 * retry, hints and back buttons, then shows the share step image.
 */
using UnityEngine;

/// <summary>
/// This command shows sharing step overlay on the game screen.
/// </summary>
public class ShowShareStep : MonoBehaviour
{
    public DragToMatchWord TileGrid;
    public UnityEngine.UI.Button TutorialButton;
    public UnityEngine.UI.Button HintsButton;
    public UnityEngine.UI.Button BackButton;
    public UnityEngine.UI.Button RetryButton;
    public UnityEngine.UI.Image ShareStepImage;

    public void Execute ()
    {
        // Every field is used without a null check, so all must be assigned; HideShareStep
        // restores the same set.
        TileGrid.enabled = false;
        TutorialButton.enabled = false;
        RetryButton.enabled = false;
        HintsButton.enabled = false;
        BackButton.enabled = false;
        ShareStepImage.gameObject.SetActive(true);
    }
}
