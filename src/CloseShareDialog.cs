/*
 * Dismisses the ShareDialog found under the UI canvas. It then re-enables tile dragging when a
 * grid is assigned.
 */
using UnityEngine;

/// <summary>
/// This command closes ShareDialog.
/// </summary>
public class CloseShareDialog : MonoBehaviour
{
    public Canvas UICanvas;
    public DragToMatchWord TileGrid;

    public void Execute ()
    {
        ShareDialog shareDialog = UICanvas.GetComponentInChildren<ShareDialog>();
        shareDialog.Dismiss();

        if (TileGrid != null)
        {
            this.TileGrid.enabled = true;
        }
    }
}
