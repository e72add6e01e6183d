using UnityEngine;

/// <summary>
/// This command shows ShareDialog.
/// </summary>
public class ShowShareDialog : MonoBehaviour
{
    public DragToMatchWord TileGrid;
    public Canvas UICanvas;

    Object shareDialogPrefab;

    void Awake()
    {
        this.shareDialogPrefab = Resources.Load("Prefabs/ShareDialog");
    }

    /// <summary>
    /// Link and level are set on every call, on a new or an existing dialog, before UpdateValues
    /// runs.
    /// </summary>
    public void Execute(Models.Level level, string link)
    {
        ShareDialog shareDialog = UICanvas.GetComponentInChildren<ShareDialog>();
        if (shareDialog == null)
        {
            GameObject shareDialogObject = Instantiate(this.shareDialogPrefab) as GameObject;
            shareDialogObject.transform.SetParent(this.UICanvas.transform, false);
            // Created off screen above; Show is expected to bring it in.
            shareDialogObject.transform.localPosition = new Vector2(0, 1500);

            shareDialog = shareDialogObject.GetComponent<ShareDialog>();
            shareDialog.UICanvas = this.UICanvas;
        }
        shareDialog.Link = link;
        shareDialog.Level = level;

        if (TileGrid != null)
        {
            this.TileGrid.enabled = false;
        }

        shareDialog.UpdateValues();
        shareDialog.Show();
    }
}
