/*
 * Drives a two-page picker: a list of world cells and, once a world is chosen, a list of its level
 * cells. The two scroll views are switched by sliding them with DOTween. World cells are built
 * once from the game config, skipping worlds with no levels, and only unlocked worlds get a click
 * handler that calls ShowLevels. ShowLevels clears the old level cells, sets SelectedWorld
 * (raising SelectedWorldChanged) and builds one cell per level, with unlock state from the config
 * and solved state from saved user data, then slides to the level list. Clicking an unlocked level
 * navigates to the game scene with that level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Models;
using DG.Tweening;
using Words.Extensions;

public class LevelSelectionListController : MonoBehaviour
{
    /// <summary>
    /// Seconds for each slide between the world list and the level list.
    /// </summary>
    private const float ANIMATION_DURATION = 0.35f;

    public RectTransform WorldListRoot;
    public RectTransform LevelListRoot;
    public RectTransform WorldScrollView;
    public RectTransform LevelScrollView;

    private World selectedWorld;

    private GameObject LevelCellPrefab { get; set; }
    private GameObject WorldCellPrefab { get; set;}
    
    private IList<GameObject> WorldCells { get; set; }
    private IList<GameObject> LevelCells { get; set; }
    
    /// <summary>
    /// Every assignment raises SelectedWorldChanged, even when the value is null or unchanged, as
    /// in ShowWorlds and AnimateToWorldView.
    /// </summary>
    public World SelectedWorld
    {
        get { return this.selectedWorld; }
        set
        {
            this.selectedWorld = value;

            if (this.SelectedWorldChanged != null)
            {
                this.SelectedWorldChanged(this, System.EventArgs.Empty);
            }
        }
    }
    
    public System.EventHandler SelectedWorldChanged;
    
    void Awake()
    {
        LevelCellPrefab = Resources.Load("Prefabs/LevelCell") as GameObject;
        WorldCellPrefab = Resources.Load("Prefabs/World Cell") as GameObject;
        
        WorldCells = new List<GameObject>();
        LevelCells = new List<GameObject>();
    }
    
    private void ClearLevelsList()
    {
        if (LevelCells != null)
        {
            foreach (GameObject levelCell in LevelCells)
            {
                Destroy(levelCell);
            }
            
            LevelCells.Clear();
        }
    }
    
    /// <summary>
    /// Resets the selection and builds world cells only on the first call. Later calls keep the
    /// existing cells, so click handlers reflect the unlock state at that first call.
    /// </summary>
    public void ShowWorlds()
    {
        SelectedWorld = null;

        if (WorldCells.Count == 0)
        {
            PopulateWorlds();
        }
    }
    
    private void PopulateWorlds()
    {
        foreach (World world in GameConfigLoader.Instance.Config.Worlds)
        {
            if (world.Levels.Length == 0)
            {
                continue;
            }

            GameObject worldCellObject = Instantiate(WorldCellPrefab);
            
            WorldCell cell = worldCellObject.GetComponent<WorldCell>();
            cell.World = world;
                        
            bool unlocked = GameConfigLoader.Instance.Config.IsWorldUnlocked(world);
            // Locked worlds still get a cell, but without data or a handler, so clicking them does
            // nothing.
            if (cell.clickHandler != null && unlocked)
            {
                cell.clickHandler.Data = world;
                cell.clickHandler.Handler += this.ShowLevels;
            }

            worldCellObject.transform.SetParent(WorldListRoot, false);
            WorldCells.Add(worldCellObject);
        } 
    }
    
    private void PopulateLevels(World world)
    {
        // Starts a fresh list; ShowLevels has already destroyed and emptied the previous one
        // through ClearLevelsList.
        LevelCells = new List<GameObject>();

        UserData userData = PersistenceService.Instance.LoadUserData();

        for (int levelIndex = 0; levelIndex < world.Levels.Length; levelIndex++)
        {
            Level level = world.Levels[levelIndex];

            // Unlock state comes from the config's last unlocked level, while the saved user data
            // only decides solved state. For example, with HighestPlayedLevel 3 and
            // LastUnlockedLevel 3, levels 0 to 2 pass the first test and level 3 passes the
            // second.
            bool canPlay = IsLevelUnlocked(world.Index, levelIndex);
            // A level counts as solved if it is below the highest played level. The highest played
            // level itself counts only when it is also unlocked; level index 0 only once a later
            // level is unlocked, so a fresh save shows no solved levels.
            bool solved =  level.Index < userData.HighestPlayedLevel ||
                           (level.Index == userData.HighestPlayedLevel && level.Index <= userData.LastUnlockedLevel && (level.Index != 0 || userData.LastUnlockedLevel > 0));
            
            GameObject levelCellObject = Instantiate(LevelCellPrefab);
            LevelCellController cell = levelCellObject.GetComponent<LevelCellController>();

            cell.Level = level;
            cell.Unlocked = canPlay;
            cell.Solved = solved;
            
            // Passing false keeps the prefab's local layout under the list root instead of
            // preserving its world position.
            levelCellObject.transform.SetParent(LevelListRoot, false);
            
            if (cell.clickHandler != null && canPlay)
            {
                cell.clickHandler.Data = world.Levels[levelIndex];
                cell.clickHandler.Handler += this.StartLevel;
            }

            cell.UpdateValues();
            LevelCells.Add(levelCellObject);
            // Tells ancestor objects about each new button. No receiver is required, so nothing
            // happens if none listens.
            SendMessageUpwards("NewButtonAdded", levelCellObject.GetComponent<Button>(), SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Click handler for unlocked level cells. Its data is the Level assigned in PopulateLevels,
    /// which is why the cast holds.
    /// </summary>
    private void StartLevel(object obj)
    {
        Level level = (Level)obj;
        Debug.Log("Level " + level.DisplayName);
        
        NavigationService.Instance.NavigateTo(GameScene.GameScene, level);
    }

    private void ShowLevels(object world)
    {
        ClearLevelsList();

        SelectedWorld = world as World;
        PopulateLevels(SelectedWorld);
        
        AnimateToLevelList();
    }
    
    public void AnimateToLevelList()
    {
        // Moves the world list left by its own width and brings the level list to x 0;
        // AnimateToWorldView does the mirror image.
        WorldScrollView.DOLocalMoveX(-WorldScrollView.rect.width, ANIMATION_DURATION);
        LevelScrollView.DOLocalMoveX(0f, ANIMATION_DURATION);
    }
    
    public void AnimateToWorldView()
    {
        SelectedWorld = null;
        
        WorldScrollView.DOLocalMoveX(0f, ANIMATION_DURATION);
        LevelScrollView.DOLocalMoveX(LevelScrollView.rect.width, ANIMATION_DURATION);
    }
    
    /// <summary>
    /// A level counts as unlocked when it is the config's last unlocked level or comes before it.
    /// </summary>
    private bool IsLevelUnlocked(int world, int level)
    {
        var config = GameConfigLoader.Instance.Config;

        Level lastLevel = config.GetLastUnlockedLevel();
        Level playedLevel = config.GetLevel(world, level);

        if (lastLevel.IsAfter(playedLevel) || lastLevel.IsSame(playedLevel))
        {
            return true;
        }

        return false;
    }
}
