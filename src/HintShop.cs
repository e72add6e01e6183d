/*
 * Hint shop panel that slides in and out vertically. It fills its preset purchase cells with the
 * paid bundles from PurchaseService, or shows an error text when there are none. It also offers
 * one-time Facebook and Twitter shares that each award a bundle of free hints through the BuyHints
 * command. Facebook rewards arrive only through events subscribed in ShareOnFacebook and removed
 * in Dismiss; the Twitter reward is granted as the share page is opened.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using Words.Commands;
using Prime31;
using Models;
using Words.Extensions;

public class HintShop : MonoBehaviour
{
    public HintShopCell[] PurchaseCells;
    public GameObject ProductsContainer;

    public Text Title;
    public Text ErrorMessage;

    public Text GetMoreHints;

    public Button CloseButton;

    public bool isOpen = false;
    public bool isClosing = false;

    private bool _isFromGameScreen = false;

    public Canvas UICanvas;

    public GameObject ShareCell;
    public GameObject FacebookButton;
    public GameObject TwitterButton;

    /// <summary>
    /// Number of hints awarded for each social share; it is also formatted into the GetMoreHints
    /// text.
    /// </summary>
    private int _hintsRewardForSharing = 3;


    protected virtual void OnEnable ()
    {
    }

    protected virtual void OnDisable ()
    {
    }
    
    /// <summary>
    /// Guards against subscribing to the Facebook events twice when the share button is pressed
    /// repeatedly, and lets Dismiss unsubscribe only when a subscription exists.
    /// </summary>
    private bool _registeredObservers;
    
    
    private void RegisterObservers()
    {
        if (!_registeredObservers)
        {
            _registeredObservers = true;
            FacebookManager.shareDialogFailedEvent += FBShareDialogFailed;
            FacebookManager.shareDialogSucceededEvent += FBShareDialogSucceeded;
            FacebookManager.sessionOpenedEvent += FBSessionOpened;
        }
        
    }
    
    private void UnregisterObservers()
    {
        if (_registeredObservers)
        {
            _registeredObservers = false;
            FacebookManager.shareDialogFailedEvent -= FBShareDialogFailed;
            FacebookManager.shareDialogSucceededEvent -= FBShareDialogSucceeded;
            FacebookManager.sessionOpenedEvent -= FBSessionOpened;
        }
    }


    // Use this for initialization
    void Start ()
    {

        // With no cells configured, Start returns early, so the close listener and title are never
        // set.
        if (PurchaseCells == null || PurchaseCells.Length == 0)
        {
			Debug.LogError("Hint shop is not setup properly");
            return;
        }

        PopulateProducts();
        CloseButton.onClick.AddListener(delegate () { Close(); });

        Title.text = SmartLocalization.LanguageManager.Instance.GetTextValue("HintBank.Title");
    }

    /// <summary>
    /// Refreshes the products on every opening, because sharing or purchases may have changed what
    /// should be shown. It then slides the panel to local y 0 with an OutCirc ease.
    /// </summary>
    public void Show(bool openedFromGameScreen)
    {
        _isFromGameScreen = openedFromGameScreen;
        PopulateProducts();
        transform.DOLocalMoveY(0, 0.5F).SetEase(Ease.OutCirc);
        isOpen = true;
     }
    
    #region Social Share

    private void FBShareDialogSucceeded(string obj)
    {	
        Debug.Log("FBShareDialogSucceeded: " + obj);
        // Records the share before awarding the hints, so the next PopulateProducts hides the
        // Facebook button. The final false argument to BuyHints marks the bundle as not a
        // purchase; purchase cells pass true.
        PersistenceService.Instance.UpdateUserData((ref UserData u) => u.HasSharedOnFacebook = true);

        HintBundle fbBundle = new HintBundle("Facebook", _hintsRewardForSharing, null, 0, HintPurchaseType.SocialShare);

        CommandCenter.Find<BuyHints>().Execute(fbBundle, _isFromGameScreen, UICanvas, false);
    }
    
    private void FBSessionOpened()
    {	
        Debug.Log("FBSessionOpened!");
    }
    
    private void FBShareDialogFailed ( P31Error obj )
    {	
        Debug.Log("ShareDialogFailed: " + obj);

    }
    
    #endregion
    

    public void Close()
    {
        CommandCenter.Find<CloseHintStore> ().Execute (true);
    }

    /// <summary>
    /// isOpen drops at once, while isClosing stays true until the slide to y 1600 completes. With
    /// animated false the duration is 0, but completion is still reported through the tween
    /// callback.
    /// </summary>
    public void Dismiss(bool animated)
    {
        isClosing = true;
        UnregisterObservers();
        float duration = 0F;
        if (animated)
        {
            duration = 0.5F;
        }

        transform.DOLocalMoveY(1600, duration).OnComplete(delegate () { isClosing = false; });
        isOpen = false;
    }

    private void PopulateProducts ()
    {
        var hintBundlesToShow = PurchaseService.Instance.BundlesToShowInShop ();

        bool showProducts = hintBundlesToShow != null && hintBundlesToShow.Count > 0;

        // The error text is always filled in, but it is only visible when there are no bundles,
        // per the SetActive calls below.
        ErrorMessage.text = SmartLocalization.LanguageManager.Instance.GetTextValue("HintBank.AndroidError");

        UserData user = PersistenceService.Instance.LoadUserData();
        // The share row disappears once both networks are used; otherwise only the unused
        // network's button is shown.
        if (user.HasSharedOnFacebook && user.HasSharedOnTwitter)
        {
            ShareCell.SetActive(false);
        }
        else
        {
            ShareCell.SetActive(true);
            TwitterButton.SetActive(!user.HasSharedOnTwitter);
            FacebookButton.SetActive(!user.HasSharedOnFacebook);
        }

        GetMoreHints.text = String.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HintBank.GetMoreHints"), _hintsRewardForSharing);



        ErrorMessage.gameObject.SetActive(!showProducts);
        ProductsContainer.SetActive(showProducts);
        if (showProducts) 
        {
            // Share bundles are excluded so that only paid bundles fill cells. Bundles beyond the
            // number of cells are dropped, and cells beyond the number of bundles keep whatever
            // they showed before.
            var realMoneyBundles = hintBundlesToShow.Where(b => b.PurchaseType != HintPurchaseType.SocialShare).ToArray();
            for (int i = 0; i < realMoneyBundles.Length; i++) 
            {
                if (i < PurchaseCells.Length) 
                {
                    HintBundle hintBundle = realMoneyBundles[i];

                    
                    // Bundle and UICanvas must be set before Populate reads them. IsFromGameScreen
                    // is only read when the buy button is clicked, so setting it afterwards is
                    // enough.
                    PurchaseCells[i].Bundle = hintBundle;
                    PurchaseCells[i].UICanvas = UICanvas;
                    PurchaseCells[i].Populate();
                    PurchaseCells[i].IsFromGameScreen = _isFromGameScreen;
                }
            }
        }
    }

    #region Social sharing
    /// <summary>
    /// Subscribes to the Facebook result events before opening the dialog, so the reward path in
    /// FBShareDialogSucceeded can run. The shared link is built from the locale's domain suffix.
    /// </summary>
    public void ShareOnFacebook()
    {
        Debug.Log("ShareOnFacebook");
        RegisterObservers();
        string domain = DomainForLocale (GameConfigLoader.Instance.Locale);
        string urlToCopy = "http://wordgame" + domain + ".example/wordwise";
        var dict = new Dictionary<string, object>();
        dict.Add("applicationName", "WordWise");
        dict.Add("contentURL", Uri.EscapeUriString(urlToCopy));
        FacebookCombo.showFacebookShareDialog(dict);

    }

    public void ShareOnTwitter()
    {
        Debug.Log("ShareOnTwitter");
        // Marks the share and awards the hints before the tweet page opens, without waiting for
        // any result from Twitter.
        PersistenceService.Instance.UpdateUserData((ref UserData u) => u.HasSharedOnTwitter = true);
        HintBundle twitterBundle = new HintBundle("Twitter", _hintsRewardForSharing, null, 0, HintPurchaseType.SocialShare);
        CommandCenter.Find<BuyHints>().Execute(twitterBundle, _isFromGameScreen, UICanvas, false);

        string domain = DomainForLocale (GameConfigLoader.Instance.Locale);

        string toAdjust = "https://app.adjust.com/TRACKER_TOKEN?campaign=CREDIT_BANK&adgroup=TWITTER&fallback=http%3A%2F%2Fwordgame" + domain + ".example%2Fwordwise"; 
        // The tracking link and the localised message are escaped and appended to the tweet
        // intent's url parameter, and Application.OpenURL opens the result.
        string applicationLink = "https://twitter.com/intent/tweet?url=" + Uri.EscapeUriString(toAdjust) + Uri.EscapeUriString("&text=" + SmartLocalization.LanguageManager.Instance.GetTextValue("HintBank.TwitterShareMessage"));

        Application.OpenURL(applicationLink);


    }

    /// <summary>
    /// Maps a locale code to the domain suffix used in share links. Any locale not listed, as well
    /// as en-US, gives ".com".
    /// </summary>
    private string DomainForLocale (string locale)
    {
        switch (locale)
        {
        case "en-US":
            return ".com";
        case "nl-BE":
            return ".be";
        case "de-AT":
            return ".at";
        case "en-CA":
            return ".ca";
        case "th-TH":
            return ".click";
        case "zh-CN":
            return ".cn";
		case "he-IL":
			return ".co.il";
		case "hi-IN":
			return ".co.in";
        case "en-GB":
            return ".co.uk";
        case "pt-BR":
            return ".com.br";
        case "cs-CZ":
            return ".cz";
        case "de-DE":
            return ".de";
        case "da-DK":
            return ".dk";
        case "es-ES":
            return ".es";
        case "en-ID":
            return ".eu";
        case "fi-FI":
            return ".fi";
        case "fr-FR":
            return ".fr";
		case "en-IN":
			return ".in";
        case "ar-SA":
            return ".info";
        case "it-IT":
            return ".it";
        case "ja-JP":
            return ".jp";
        case "de-CH":
            return ".net";
        case "nl-NL":
            return ".nl";
        case "no-NO":
            return ".no";
        case "ko-KR":
            return ".org";
		case "ur-IN":
			return ".org.in";
        case "pl-PL":
            return ".pl";
        case "pt-PT":
            return ".pt";
        case "ru-RU":
            return ".ru";
        case "sv-SE":
            return ".se";
        case "tr-TR":
            return ".tv";
        case "vi-VN":
            return ".work";
        default:
            return ".com";
        }
    }
    #endregion
}
