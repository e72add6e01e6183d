/*
 * One purchase cell in the hint shop, showing a bundle's hint amount and localised price. Populate
 * requires Bundle and UICanvas to be assigned first. The buy button sends the bundle to the
 * BuyHints command as a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Prime31;
using Words.Commands;
using Models;

public class HintShopCell : MonoBehaviour
{
    public HintBundle Bundle;
    public bool IsFromGameScreen;

    private Text _amountText;
    private Text _priceText;
    private Button _buyButton;

    public Canvas UICanvas;


    private bool _initialized = false;

    /// <summary>
    /// Runs once, guarded by _initialized, so the click listener is added only once. The Text named
    /// "Hint Amount" becomes the amount label, and any other Text becomes the price label, with the
    /// last one found winning.
    /// </summary>
    void Initialize ()
    {
        var childTexts = GetComponentsInChildren<Text>();
        foreach (var text in childTexts)
        {
            if (text.gameObject.name == "Hint Amount")
            {
                _amountText = text;
            }
            else
            {
                _priceText = text;
            }
        }

        _buyButton = GetComponentInChildren <Button>();
        _buyButton.onClick.AddListener(PurchaseBundle);
        _initialized = true;
    }

    #region Product Cell
    
    public void Populate()
    {
        if (!_initialized)
        {
            Initialize();
        }

        // The buy button is registered with the canvas's Android ripple handler when that
        // component is present, because the button may not have existed when the handler's Awake
        // ran.
        if (UICanvas.GetComponent<AndroidRippleCanvas>() != null)
        {
            UICanvas.GetComponent<AndroidRippleCanvas>().NewButtonAdded(_buyButton);
        }

        if (Bundle != null)
        {
            _amountText.text = String.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HintBank.HintAmount"), Bundle.HintAmount);
        }

        _priceText.text = Bundle.LocalizedPrice;
    }

    #endregion
    
    #region Purchase
    /// <summary>
    /// The final true marks this as a real purchase, unlike the social-share bundles that HintShop
    /// sends with false.
    /// </summary>
    private void PurchaseBundle()
    {
        Debug.Log("Purchasing. Bundle " + Bundle.HintAmount);
        CommandCenter.Find<BuyHints>().Execute(Bundle, IsFromGameScreen, UICanvas, true);
    }
    
    #endregion



}
