/*
 * Fills one level cell in the level list from its Level, Unlocked and Solved properties, which the
 * caller sets before calling UpdateValues. Awake caches the click handler, canvas group and
 * preview grid controller, so UpdateValues only works after Awake has run. UpdateValues sets the
 * title, status text, accessory sprite, opacity and button interactability, then passes the
 * level's grid size to the preview grid and rebuilds it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCellController : MonoBehaviour
{
    public Text titleText;
    public Text statusText;
    public Image accessoryImage;
    public ButtonClickDataHandler clickHandler;
    public GameObject previewGrid;

    private PreviewGridController previewGridController;
    private CanvasGroup canvasGroup;
    
    public Models.Level Level { get; set; }
    public bool Unlocked { get; set; }
    public bool Solved { get; set; }
    
    void Awake()
    {
        clickHandler = gameObject.GetComponent<ButtonClickDataHandler>();
        previewGridController = previewGrid.GetComponent<PreviewGridController>();
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
    }
    
    public void UpdateValues()
    {
        // The localized "Game.Level" text is used as a format string that receives the level's
        // display name as argument 0.
        titleText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Game.Level"), Level.DisplayName);

        clickHandler.enabled = Unlocked;
        
        string accessoryImageName = "locker@2x";
        string status = SmartLocalization.LanguageManager.Instance.GetTextValue("LevelCell.Status.NotSolved");
        // These defaults describe a locked cell: locker sprite, not-solved status, 40% opacity and
        // a non-interactive button. Only an unlocked level overrides them, and only an unlocked
        // and solved level gets the solved status.
        float alpha = 0.4f;

        var button = GetComponent<Button>();
        button.interactable = false;

        if (Unlocked)
        {
            alpha = 1f;
            button.interactable = true;

            accessoryImageName = "ios-chevron";
            if (Solved)
            {
                status = SmartLocalization.LanguageManager.Instance.GetTextValue("LevelCell.Status.Solved");
            }
        }

        canvasGroup.alpha = alpha;
        statusText.text = status;
        accessoryImage.sprite = AtlasSprites.Instance.GetSprite(accessoryImageName);
        
        // The height is the number of rows and the width the length of a row.
        previewGridController.GridHeight = Level.Grid.Length; 
        // This reads the first row, so the level grid must have at least one row.
        previewGridController.GridWidth = Level.Grid[0].Length;
        previewGridController.UpdateValues();
    }
}
