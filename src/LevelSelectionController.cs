/*
 * Runs the level-selection screen. It shows the worlds grid, with its title switching between the
 * choose-world and choose-level texts as the selected world changes. Back goes from a selected
 * world to the world view, or from the world view to the starting scene. The Android back key
 * always goes to the starting scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Models;
using Words.Extensions;

public class LevelSelectionController : MonoBehaviour
{
    public LevelSelectionListController GridController;
    public Text titleText;
    private Models.World _currentWorld;
    private Sprite _bgSprite;
    private bool _testingMode;

    void Awake()  
    {
        GameConfiguration config = GameConfigLoader.Instance.Config;
        Level lastUnlocked = config.GetLastUnlockedLevel();
        // The world shown is the one holding the last unlocked level.
        _currentWorld = config.Worlds[lastUnlocked.World];
        // The world index is padded to two digits, so world 3 loads "Images/World03/background".
        _bgSprite = Resources.Load<Sprite>("Images/World" + string.Format("{0:D2}", _currentWorld.Index) + "/background");
        // Testing mode is set only in the Editor when the scene was opened without scene data.
        _testingMode = Application.isEditor && NavigationService.Instance.SceneData == null;

        // The title is refreshed whenever the grid reports a change of selected world.
        GridController.SelectedWorldChanged += (object sender, EventArgs args) =>
        {
            UpdateTitleText();
        };
    }

    void Start () 
    {
        GridController.ShowWorlds();
        UpdateTitleText();
    }

    void Update () 
    {
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {
                NavigationService.Instance.NavigateTo(GameScene.StartingScene);
                return;
            }
	}

    public void BackToStartScreen()
    {
        if (GridController.SelectedWorld == null)
        {
            NavigationService.Instance.NavigateTo(GameScene.StartingScene);
        }
        else
        {
            GridController.AnimateToWorldView();
        }
    }

    private void UpdateTitleText()
    {
        string key = "LevelSelection.ChooseWorld";
        if (GridController.SelectedWorld != null)
        {
            key = "LevelSelection.ChooseLevel";
        }
        titleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(key);
    }
}
