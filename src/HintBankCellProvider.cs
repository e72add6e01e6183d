/*
 * Spawns one HintBankCell button for each amount from 1 to 5 under this object. Each button is
 * labelled "Buy n" and, through ButtonClickDataHandler, awards that many hints when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Words.Commands;

public class HintBankCellProvider : MonoBehaviour {

    private int[] _amountList = new int[] { 1, 2, 3, 4, 5};

	// Use this for initialization
	void Start () {

        GameObject resource = Resources.Load("Prefabs/HintBankCell") as GameObject;
        foreach (var amount in _amountList)
        {
            Debug.Log("adding new cell..." + amount);
            GameObject clone = Instantiate(resource);
            // The prefab must carry a Button with a ButtonClickDataHandler on the same object,
            // plus a child Text for the label.
            Button cloneButton = clone.GetComponent<Button>();
            clone.transform.SetParent(this.transform, false);

            Text text = clone.GetComponentInChildren<Text>();
            text.text = "Buy " + amount;
            ButtonClickDataHandler buttonData = cloneButton.GetComponent<ButtonClickDataHandler>();
            // The amount is stored boxed as object; BuyHints casts it back with (int), so Data
            // must stay an int.
            buttonData.Data = amount;
            buttonData.Handler += BuyHints;
        }
    }

    void BuyHints(object hintAmount)
    {
        HintService.Instance.AwardHints((int)hintAmount);
    }
}
