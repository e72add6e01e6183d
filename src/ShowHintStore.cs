/*
 * Opens the hint shop. It requests products if none are loaded and records the opening for
 * analytics. It also adds one to the persisted shown count, then reuses or instantiates the shop
 * under the UI canvas. Finally it freezes tile dragging and calls Show.
 */
using UnityEngine;

/// <summary>
/// This command shows HintShop.
/// </summary>
public class ShowHintStore : MonoBehaviour
{
    public Canvas UICanvas;
    public DragToMatchWord TileGrid;

    private Object _shopPrefab;

    void Awake()
    {
        _shopPrefab = Resources.Load("Prefabs/HintShop");
    }

    public void Execute(bool openedFromGameScreen)
    {
        // Missing product data only starts a request; the shop still opens at once without waiting
        // for it.
        if (!PurchaseService.Instance.HasProducts)
        {
            Debug.Log("haz no productz :(");
            PurchaseService.Instance.TryRequestProducts();
        }
        else
        {
            Debug.Log("haz productz");
        }
	    TrackEvent.Hint.OpenHintShop(openedFromGameScreen);
        PersistenceService.Instance.UpdateCurrentGameData(
            delegate(ref Models.CurrentGameData data) { data.HintBankShown += 1;}
        );
        
        HintShop hintStore = UICanvas.GetComponentInChildren<HintShop>();
        // Reuses a shop already under the canvas. Otherwise it builds one from the prefab cached
        // in Awake, so Awake must have run before Execute.
        if (hintStore == null)
        {
            GameObject shopObject = Instantiate(_shopPrefab) as GameObject;
            shopObject.transform.SetParent(UICanvas.transform, false);
            // A new shop starts 1500 local units above the canvas centre, not where Show leaves
            // it.
            shopObject.transform.localPosition = new Vector2(0, 1500);

            hintStore = shopObject.GetComponent<HintShop>();
            hintStore.UICanvas = UICanvas;
        }

        if (TileGrid != null)
        {
            this.TileGrid.enabled = false;
        }

        hintStore.Show(openedFromGameScreen);
    }
}
