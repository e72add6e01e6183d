/*
 * Builds and shows a sheet of share targets. UpdateValues creates one cell for each option in a
 * fixed list that the share service reports as installed, and gives each cell the service, Link
 * and Level. Set Link and Level before calling UpdateValues, because they are copied into the
 * cells only then. Show slides the dialog to y 0, Dismiss snaps it to y 1600, and the close button
 * runs the CloseShareDialog command.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using Models;

using Words.Commands;

public class ShareDialog : MonoBehaviour 
{
    public GameObject shareOptionsTable;
    public Text TitleText;
    public Text DescriptionText;
    public Button CloseButton;
    public bool isOpen;
    public Canvas UICanvas;

    private Object shareOptionCellPrefab;
    
    public IShareService ShareService { get; set; }
    public string Link { get; set; }
    public Level Level { get; set; }

    private ShareApp[] Options { get; set; }

    private IList<GameObject> ShareOptionCellObjects { get; set; }

    void Awake()
    {
        // Awake sets the Android share service; because the setter is public, other code can
        // replace it after Awake.
        ShareService = new AndroidShareService();        
        shareOptionCellPrefab = Resources.Load("Prefabs/ShareOptionCell");
        // This order is the display order; apps that are not installed are skipped.
        Options = new ShareApp[]{ShareApp.Facebook, ShareApp.FacebookMessenger, ShareApp.WhatsApp};
        ShareOptionCellObjects = new List<GameObject>();
    }

    void Start ()
    {
        this.CloseButton.onClick.AddListener(() =>
        {
            Close();
        });

        TitleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ShareDialog.Title");
        DescriptionText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ShareDialog.Description");
    }

    public void Show()
    {
        transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutCirc);
        isOpen = true;
    }

    public void Close()
    {
        CommandCenter.Find<CloseShareDialog>()
            .Execute();
    }

    public void Dismiss()
    {
        // A zero duration moves it off screen at once. isOpen records whether Show or Dismiss ran
        // last.
        transform.DOLocalMoveY(1600, 0);
        isOpen = false;
    }

    private void ClearShareOptionsTable()
    {
        // Does nothing if the table or list is missing. Otherwise it destroys each old cell, so
        // repeated UpdateValues calls do not pile up cells.
        if (shareOptionsTable != null && this.ShareOptionCellObjects != null)
        {
            foreach (GameObject shareOptionCellObject in ShareOptionCellObjects)
            {
                Destroy(shareOptionCellObject);
            }
            ShareOptionCellObjects.Clear();
        }
    }

    public void UpdateValues()
    {
        ClearShareOptionsTable();

        if (Options != null)
        {
            for (int i = 0; i < Options.Length; i++)
            {
                ShareApp shareApp = Options[i];

                if (this.ShareService.IsAppInstalled(shareApp))
                {
                    GameObject shareOptionCellObject = Instantiate(shareOptionCellPrefab) as GameObject;
                    shareOptionCellObject.transform.SetParent(shareOptionsTable.transform, false);
                    ShareOptionCellObjects.Add(shareOptionCellObject);

                    ShareOptionCell shareOptionObject = shareOptionCellObject.GetComponent<ShareOptionCell>();
                    shareOptionObject.ShareService = this.ShareService;
                    shareOptionObject.Link = this.Link;
                    shareOptionObject.Level = this.Level;
                    shareOptionObject.Option = Options[i];
                    // Only the first cell shown gets a top separator, whichever option it is.
                    shareOptionObject.TopSeparatorShown = (ShareOptionCellObjects.Count == 1);
                    shareOptionObject.UpdateValues();
                }
            }
        }
    }
}
