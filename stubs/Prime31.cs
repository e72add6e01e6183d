// Plain stand-ins for the Prime31 plugins (Facebook share dialog, Google IAB, IAP, Play Game
// Services), written for this project from the game's calls: services that are not rebuilt.
// The store is not reachable: product requests answer with no products and purchases answer
// unpaid, unless a test's own call sets TestProducts or TestPurchasesSucceed. It answers through
// Google IAB's events too: billing not supported after init (supported once products are set),
// purchase failed or succeeded with each purchase answer. The Facebook dialog waits for an
// answer (ok or cancel); Play Games signs in silently and logs unlocks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class P31Error
    {
        public string message;
        public override string ToString() => message;
    }

    public static class Utils
    {
        public static void logObject(object obj) => Debug.Log(obj);
    }

    public static class FacebookManager
    {
        public static event Action<P31Error> shareDialogFailedEvent;
        public static event Action<string> shareDialogSucceededEvent;
        public static event Action sessionOpenedEvent;

        static FacebookManager() { Engine.Resetting += () => { shareDialogFailedEvent = null; shareDialogSucceededEvent = null; sessionOpenedEvent = null; }; }

        internal static void Answer(string answer)
        {
            if (answer == "ok") shareDialogSucceededEvent?.Invoke("posted");
            else shareDialogFailedEvent?.Invoke(new P31Error { message = "The user cancelled the share dialog" });
        }
    }

    public static class FacebookCombo
    {
        public static void showFacebookShareDialog(Dictionary<string, object> parameters) =>
            StandInDialogs.Show("Facebook share dialog: " + parameters["contentURL"], new[] { "ok", "cancel" }, FacebookManager.Answer);
    }

    public static class PlayGameServices
    {
        static bool signedIn;
        static PlayGameServices() { Engine.Resetting += () => signedIn = false; }

        public static void enableDebugLog(bool shouldEnable) => Debug.Log("[Play Games] debug log " + shouldEnable);
        public static void attemptSilentAuthentication() { signedIn = true; Debug.Log("[Play Games] signed in silently"); }
        public static bool isSignedIn() => signedIn;
        public static void unlockAchievement(string achievementId, bool showsCompletionNotification) =>
            Debug.Log("[Play Games] unlock achievement " + achievementId);
    }

    public class GooglePurchase
    {
        public string productId, originalJson, signature;
        public override string ToString() => "GooglePurchase " + productId;
    }

    public static class GoogleIABManager
    {
        public static event Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<string> queryInventoryFailedEvent, consumePurchaseFailedEvent, billingNotSupportedEvent;
        public static event Action billingSupportedEvent;

        static GoogleIABManager()
        {
            Engine.Resetting += () =>
            {
                purchaseSucceededEvent = consumePurchaseSucceededEvent = null; purchaseFailedEvent = null;
                queryInventoryFailedEvent = consumePurchaseFailedEvent = billingNotSupportedEvent = null; billingSupportedEvent = null;
            };
        }

        internal static void BillingAnswered(bool supported)
        {
            if (supported) billingSupportedEvent?.Invoke();
            else billingNotSupportedEvent?.Invoke("the store is not reachable");
        }

        /// <summary>A purchase answer: paid when there is no error.</summary>
        internal static void PurchaseAnswered(string productId, string error)
        {
            if (error == null) purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = productId });
            else purchaseFailedEvent?.Invoke(error, ServiceUnavailable);
        }

        /// <summary>Google Play's billing response code for a store that cannot be reached.</summary>
        const int ServiceUnavailable = 2;
    }

    public static class GoogleIAB
    {
        public static void consumeProduct(string sku) => Debug.Log("[Store] consume " + sku);
    }

    public class IAPProduct
    {
        public string productId, title, price, currencyCode;
        public float priceFloat;
    }

    public static class IAP
    {
        /// <summary>What the store offers and whether it takes payment: only a test's own call sets these.</summary>
        public static List<IAPProduct> TestProducts;
        public static bool TestPurchasesSucceed;
        /// <summary>Game time the store takes to answer a purchase.</summary>
        public const float PurchaseAnswerSeconds = 1f;

        static IAP() { Engine.Resetting += () => { TestProducts = null; TestPurchasesSucceed = false; }; }

        public static List<GooglePurchase> androidPurchasedItems => new List<GooglePurchase>();

        /// <summary>Billing is supported only when a test's own call has set the store's products.</summary>
        public static void init(string androidPublicKey)
        {
            Debug.Log("[Store] init");
            GoogleIABManager.BillingAnswered(TestProducts != null);
        }

        public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
        {
            Debug.Log("[Store] product request: " + (TestProducts == null ? "no products (store not reachable)" : TestProducts.Count + " products"));
            completionHandler(TestProducts);
        }

        public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
        {
            Debug.Log("[Store] purchase " + productId);
            bool paid = TestPurchasesSucceed;
            Engine.Schedule(PurchaseAnswerSeconds, () =>
            {
                Debug.Log("[Store] purchase " + productId + (paid ? " paid" : " failed: unpaid, the store is not reachable"));
                string error = paid ? null : "unpaid: the store is not reachable";
                GoogleIABManager.PurchaseAnswered(productId, error);
                completionHandler(paid, error);
            });
        }
    }
}
