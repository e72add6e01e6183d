/*
 * Dismisses the TutorialController found under the UI canvas. It then turns tile dragging back on
 * if a grid is assigned.
 */
using UnityEngine;

/// <summary>
/// This command closes tutorial.
/// </summary>
public class CloseTutorial : MonoBehaviour
{
    public Canvas UICanvas;
    public DragToMatchWord TileGrid;

    public void Execute ()
    {
        TutorialController tutorialController = UICanvas.GetComponentInChildren<TutorialController>();
        tutorialController.Dismiss();

        if (TileGrid != null)
        {
            this.TileGrid.enabled = true;
        }
    }
}
