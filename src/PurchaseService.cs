/*
 * Wraps the store plugin for hint bundles as a lazily created singleton. Creating the instance
 * subscribes it to the Google billing events, whose handlers only log, track revenue or errors,
 * and record billing support. InitializeIAP passes the license key to IAP.init. TryRequestProducts
 * loads the store products once into HintBundle objects sorted by hint count. PurchaseProduct
 * either buys a paid bundle or grants a share reward, and reports the result through
 * PurchaseSuccessful or PurchaseFailure. In the editor, both the shop list and purchases are
 * simulated without contacting the store.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Models;
using Prime31;

public class PurchaseService
{
    private static PurchaseService _instance;

    private const string androidKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    /// <summary>
    /// The iOS and Android lists are requested together. Each id must also appear in
    /// BundleAmountFromProductId, or its bundle is listed with 0 hints.
    /// </summary>
    string[] iosIdentifiers = new string[]
                                                {
                                                    "com.dalrotro.words.consumable.10_hints",
                                                    "com.dalrotro.words.consumable.30_hints",
                                                    "com.dalrotro.words.consumable.75_hints",
                                                    "com.dalrotro.words.consumable.200_hints"
                                                };

    string[] androidSkus = new string[]
                                             {
                                                 "com.dalrotro.words.consumable.10_hints",
                                                 "com.dalrotro.words.consumable.30_hints",
                                                 "com.dalrotro.words.consumable.75_hints",
                                                 "com.dalrotro.words.consumable.200_hints"
                                             };

    /// <summary>
    /// Null until the store answers a product request, then the sorted product list. The shop list,
    /// HasProducts and the purchase listener all share it.
    /// </summary>
    private List<HintBundle> _loadedProducts;

    /// <summary>
    /// The bool passes on the animated flag given to PurchaseProduct.
    /// </summary>
    public event System.Action<HintBundle, bool> PurchaseSuccessful;
    public event System.Action<string> PurchaseFailure;

    private PurchaseService()
    {
    }

    /// <summary>
    /// The first access creates the instance and subscribes its handlers to the static
    /// GoogleIABManager events; later accesses return the same object and add no more
    /// subscriptions.
    /// </summary>
    public static PurchaseService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PurchaseService();

                GoogleIABManager.purchaseSucceededEvent += _instance.onPurchaseSucceeded;
                GoogleIABManager.purchaseFailedEvent += _instance.onPurchaseFailed;
                GoogleIABManager.queryInventoryFailedEvent += _instance.onQueryInventoryFailed;
                GoogleIABManager.consumePurchaseFailedEvent += _instance.onConsumePurchaseFailed;
                GoogleIABManager.consumePurchaseSucceededEvent += _instance.onConsumePurchaseSucceeded;
                GoogleIABManager.billingNotSupportedEvent += _instance.onBillingNotSupported;
                GoogleIABManager.billingSupportedEvent += _instance.onBillingSupported;
            }

            return _instance;
        }
    }

    public List<HintBundle> BundlesToShowInShop()
    {
        // The editor list is rebuilt on every call and includes a mock share bundle. Outside the
        // editor, the loaded list itself is returned, which is null before products arrive.
        if (Application.isEditor)
        {
            return new List<HintBundle>()
                                { 
                                    new HintBundle("mockproduct.share", 10, "0.00", 0d, HintPurchaseType.SocialShare, null),
									new HintBundle("mockproduct.10_hints", 10, 0.99f, "EUR"),
                                    new HintBundle("mockproduct.30_hints", 30, 2.99f, "EUR"),
                                    new HintBundle("mockproduct.75_hints", 75, 5.99f, "EUR"),
                                    new HintBundle("mockproduct.100_hints", 100, 12.99f, "EUR")
                                };
        }

        return _loadedProducts;
    }

    public void InitializeIAP()
    {
        Debug.Log("InitializeIAP...");
        IAP.init(androidKey);
    }

    public bool HasProducts
    {
        get
        {
            if (_loadedProducts != null && _loadedProducts.Count > 0)
            {
                return true;
            }

            return false;
        }
    }

    public void TryRequestProducts()
    {
        // A request runs only while nothing has loaded. A null result leaves _loadedProducts null,
        // so a later call asks again. Any non-null result, even an empty one, stops further
        // requests.
        if (_loadedProducts != null)
        {
            return;
        }

        Debug.Log("TryRequestProducts...");

        IAP.requestProductData(iosIdentifiers, androidSkus, products =>
                                                                {
                                                                    Debug.Log("TryRequestProducts... Results...");

                                                                    if (products != null)
                                                                    {
                                                                        _loadedProducts = new List<HintBundle>();

                                                                        foreach (var product in products)
                                                                        {
                                                                            // Store ids that are not in the switch get 0 hints
                                                                            // but are still listed.
                                                                            int hintAmount = BundleAmountFromProductId(product.productId);
                                                                            string price = product.price;
                                                                            float stripedPrice = product.priceFloat;
                                                                            Debug.Log("storeProduct price: " + price + " stripedPrice: " + stripedPrice + " storeProduct.currencyCode: " + product.currencyCode);
                                                                            HintBundle bundle = new HintBundle(product.productId, hintAmount, price, stripedPrice, product.currencyCode);
                                                                            _loadedProducts.Add(bundle);
                                                                        }

                                                                        // Sorted ascending by hint count; for example, 200,
                                                                        // 10, 75, 30 become 10, 30, 75, 200.
                                                                        _loadedProducts.Sort((a, b) => a.HintAmount.CompareTo(b.HintAmount));
                                                                    }
                                                                });
    }

    /// <summary>
    /// Matches an id exactly, for example the 75_hints id gives 75; any other string gives 0.
    /// </summary>
    int BundleAmountFromProductId(string productId)
    {
        switch (productId)
        {
            case "com.dalrotro.words.consumable.10_hints":
                return 10;

            case "com.dalrotro.words.consumable.30_hints":
                return 30;

            case "com.dalrotro.words.consumable.75_hints":
                return 75;

            case "com.dalrotro.words.consumable.200_hints":
                return 200;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Results reach callers only through events. isFromGameScreen is used only for tracking, and
    /// animated only in the event. On success, the purchase is tracked, PurchaseMadeDuringLevel is
    /// set in the saved game data, and PurchaseSuccessful fires. All three steps run only when
    /// PurchaseSuccessful has a subscriber.
    /// </summary>
    public void PurchaseProduct(HintBundle bundle, bool isFromGameScreen, bool animated)
    {
        // In the editor every purchase, of any type, succeeds at once without the store.
        if (Application.isEditor)
        {
            if (PurchaseSuccessful != null)
            {
                TrackEvent.Hint.MadePurchase(bundle, isFromGameScreen);
                PersistenceService.Instance.UpdateCurrentGameData((ref CurrentGameData data) =>
                {
                    data.PurchaseMadeDuringLevel = true;
                });
                PurchaseSuccessful(bundle, animated);
            }

            return;
        }

        if (bundle.PurchaseType == HintPurchaseType.Payment)
        {
            // The store answers asynchronously. On failure, its error message goes to
            // PurchaseFailure when that event has a subscriber.
            IAP.purchaseConsumableProduct(bundle.ProductIdentifier, (success, errorMessage) =>
            {
                if (success)
                {
                    if (PurchaseSuccessful != null)
                    {
                        TrackEvent.Hint.MadePurchase(bundle, isFromGameScreen);
                        PersistenceService.Instance.UpdateCurrentGameData((ref CurrentGameData data) =>
                        {
                            data.PurchaseMadeDuringLevel = true;
                        });
                        PurchaseSuccessful(bundle, animated);
                    }
                }
                else
                {
                    if (PurchaseFailure != null)
                    {
                        PurchaseFailure(errorMessage);
                    }
                }
            });
        }
        else if (bundle.PurchaseType == HintPurchaseType.SocialShare)
        {
            // Share bundles need no store. The reward event fires first, and then a share is
            // tracked when the identifier is exactly Facebook or Twitter. Any other identifier
            // only grants the reward.
            Debug.Log("Did shared will reward now!..");
            PurchaseSuccessful(bundle, animated);

            if (bundle.ProductIdentifier == "Facebook")
            {
                TrackEvent.Sharing.SharedAppOnFacebook();
            }
            else if (bundle.ProductIdentifier == "Twitter")
            {
                TrackEvent.Sharing.SharedAppOnTwitter();
            }
        }
    }

    #region Purchase Listeners
    /// <summary>
    /// Records revenue only. The product is looked up by id in _loadedProducts and logged with
    /// quantity 1, its Price, and the purchase's JSON and signature. An unknown id is tracked as an
    /// error. Rewards are delivered through the PurchaseProduct callback, not here.
    /// </summary>
    void onPurchaseSucceeded(GooglePurchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);

        var identifier = purchase.productId;
        var product = _loadedProducts.Where(b => b.ProductIdentifier == identifier).ToArray().FirstOrDefault();
        if(product != null)
        {
            Debug.Log("purchaseData: " + purchase);
            Debug.Log("purchaseData.originalJson: " + purchase.originalJson);
            Debug.Log("purchase.signature: " + purchase.signature);
            TrackingService.Instance.LogRevenue(product.ProductIdentifier, 1, product.Price, purchase.originalJson, purchase.signature);
        }
        else
        {
            TrackingService.Instance.TrackError("purchases", "Purchase with receipt failed", "Could not find product user bought 'onPurchaseSuccessful'");
            Debug.Log("Could not find product user bought 'onPurchaseSuccessful'");
        }
    }

    void onPurchaseFailed(string error, int response)
    {
        Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
        // Every failure is tracked with its numeric response and message.
        TrackingService.Instance.TrackError("purchases", "Purchase Failed", response + " :: " + error);

        // For response 7, every item in IAP.androidPurchasedItems is consumed.
        if (response == 7)
        {
            foreach (var purchase in IAP.androidPurchasedItems)
            {
                GoogleIAB.consumeProduct(purchase.productId);
            }
        }
    }
    void onConsumePurchaseSucceeded(GooglePurchase purchase)
    {
        // Only logged; nothing else changes on a successful consume.
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }
    void onConsumePurchaseFailed(string errorMessage)
    {
        Debug.Log("consumePurchaseFailedEvent: " + errorMessage);
        TrackingService.Instance.TrackError("purchases", "Consume purchase failed", errorMessage);
    }
    void onQueryInventoryFailed(string errorMessage)
    {
        Debug.Log("queryInventoryFailed: " + errorMessage);
        TrackingService.Instance.TrackError("purchases", "Query inventory failed", errorMessage);
    }
    void onBillingSupported()
    {
        // Billing support is recorded as a user property in both outcomes; the unsupported case
        // also tracks the error message.
        TrackUserData.SetBillingSupported(true);
    }
    void onBillingNotSupported(string errorMessage)
    {
        TrackUserData.SetBillingSupported(false);
        TrackingService.Instance.TrackError("purchases", "Billing not supported", errorMessage);
    }


    #endregion
}
