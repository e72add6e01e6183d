/*
 * Drives one entry of a share menu. UpdateValues shows or hides the top separator and sets the
 * localized title and icon for the chosen Option. OnClick passes Level, Link and Option to
 * ShareService, but only once both the service and the link are set.
 */
using Models;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Share option cell.
/// </summary>
public class ShareOptionCell : MonoBehaviour {
    public Image topSeparatorImage;
    public Image iconImage;
    public Text TitleText;
    public Level Level;

    public bool TopSeparatorShown { get; set; }
    public IShareService ShareService { get; set; }
    public ShareApp Option { get; set; }
    public string Link { get; set; }

    private static string ICONS_PATH = "Images/Share/";
    private static string FACEBOOK_ICON_NAME = "fb_round_btn";
    private static string FACEBOOK_MESSENGER_ICON_NAME = "fbmessenger_round_btn";
    private static string WHATSAPP_ICON_NAME = "whatsapp_round_btn";

    public void OnClick() {
        // Clicks that arrive before ShareService and Link are assigned are ignored.
        if (ShareService != null && Link != null) {
            ShareService.ShareLevel(Level, Link, Option);
        }
    }

    public void UpdateValues() {
        // The separator image is optional; when it is unassigned, only the title and icon are
        // updated.
        if (topSeparatorImage != null) {
            topSeparatorImage.enabled = TopSeparatorShown;
        }

        string iconName = null;
        switch (Option) {
            case ShareApp.Facebook:
                TitleText.text = LanguageManager.Instance.GetTextValue("ShareOption.Facebook.Title");
                iconName = FACEBOOK_ICON_NAME;
                break;
            case ShareApp.FacebookMessenger:
                TitleText.text = LanguageManager.Instance.GetTextValue("ShareOption.FacebookMessenger.Title");
                iconName = FACEBOOK_MESSENGER_ICON_NAME;
                break;
            case ShareApp.WhatsApp:
                TitleText.text = LanguageManager.Instance.GetTextValue("ShareOption.WhatsApp.Title");
                iconName = WHATSAPP_ICON_NAME;
                break;
        }
        // For an Option outside the three cases, the title is left as it was and iconName stays
        // null, so the load path is only the folder prefix.
        iconImage.sprite = Resources.Load<Sprite>(ICONS_PATH + iconName);
    }
}
