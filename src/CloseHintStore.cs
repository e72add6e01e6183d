/*
 * Dismisses the HintShop under the UI canvas, passing the animated flag on. It then re-enables
 * tile dragging when a grid is assigned.
 */
using UnityEngine;

/// <summary>
/// This command closes HintShop.
/// </summary>
public class CloseHintStore : MonoBehaviour
{
    public Canvas UICanvas;
    public DragToMatchWord TileGrid;

    public void Execute (bool animated)
    {
        HintShop hintStore = UICanvas.GetComponentInChildren<HintShop>();
        hintStore.Dismiss(animated);

        if (TileGrid != null)
        {
            this.TileGrid.enabled = true;
        }
    }
}
