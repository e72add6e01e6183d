/*
 * Builds the achievements screen from saved progress. Populate reads the last unlocked level's
 * world and the user's found-word count. It adds one cell per earned achievement to two
 * containers, pads each group with Locked cells, and then sizes the scroll content to fit.
 * LoadAchievementCell is the only place cells are created, and each created cell is recorded in
 * the list passed to it, so the counts used for padding and height match what was spawned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Models;
using Words.Extensions;


public class AchievementsGridController : MonoBehaviour
{
    public GameObject UnlockedWorldsContainer;
    public GameObject GuessedWordsContainer;
    public RectTransform ContentRect;

    /// <summary>
    /// Every cell spawned for a group, Locked ones included; Populate builds a new list on each
    /// call, and the height calculation reads these counts.
    /// </summary>
    private List<GameObject> _worldsAchievements;
    private List<GameObject> _guessedWordsAchievements;

    // Use this for initialization
    private void Start()
    {
        Populate();
    }
    
    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Loads the Achievement prefab, which needs an AchievementCell component, and parents it
    /// without keeping world position so the container's layout places it. It then sets the cell's
    /// content and appends it to the caller's list.
    /// </summary>
    public void LoadAchievementCell(AchievementEnum achievement, GameObject container , List<GameObject> list)
    {
        GameObject wordResource = Resources.Load("Prefabs/Achievement") as GameObject;
        GameObject clone = Instantiate(wordResource);
        AchievementCell achievementCell = clone.GetComponent<AchievementCell>();
        clone.transform.SetParent(container.transform, false);
        achievementCell.UpdateCell(achievement);

        list.Add(clone);   
    }

    public void Populate()
    {
        UserData userData = PersistenceService.Instance.LoadUserData();
        _worldsAchievements = new List<GameObject>();
        _guessedWordsAchievements = new List<GameObject>();

        GameConfiguration config = GameConfigLoader.Instance.Config;

        // World is only compared against 0 through 9 below, so a world of 3 yields
        // Completed_world_1 to Completed_world_3, and any value of 10 or more yields all ten.
        Level userLevel = config.GetLastUnlockedLevel();
        int world = userLevel.World;
        
        
        if (world > 0)
        {
            LoadAchievementCell(AchievementEnum.Completed_world_1, UnlockedWorldsContainer, _worldsAchievements);
        }

        if (world > 1)
        {
            LoadAchievementCell(AchievementEnum.Completed_world_2, UnlockedWorldsContainer, _worldsAchievements);

        }

        if (world > 2)
        {
            LoadAchievementCell(AchievementEnum.Completed_world_3, UnlockedWorldsContainer, _worldsAchievements);

        }

        if (world > 3)
        {
            LoadAchievementCell(AchievementEnum.Completed_world_4, UnlockedWorldsContainer, _worldsAchievements);

        }

        if (world > 4)
        {
            LoadAchievementCell(AchievementEnum.Completed_world_5, UnlockedWorldsContainer, _worldsAchievements);

        }

        if (world > 5)
        {
            LoadAchievementCell(AchievementEnum.Completed_world_6, UnlockedWorldsContainer, _worldsAchievements);

        }

        if (world > 6)
        {
            LoadAchievementCell(AchievementEnum.Completed_world_7, UnlockedWorldsContainer, _worldsAchievements);

        }

        if (world > 7)
        {
            LoadAchievementCell(AchievementEnum.Completed_world_8, UnlockedWorldsContainer, _worldsAchievements);

        }

        if (world > 8)
        {
            LoadAchievementCell(AchievementEnum.Completed_world_9, UnlockedWorldsContainer, _worldsAchievements);

        }

        if (world > 9)
        {
            LoadAchievementCell(AchievementEnum.Completed_world_10, UnlockedWorldsContainer, _worldsAchievements);

        }


        // Padding keeps the group's total even and usually adds two or three Locked cells: 0→2,
        // 3→6, 8→10, 9→10 with one Locked cell, and 10 gets none. The total never exceeds ten.
        if (_worldsAchievements.Count % 2 == 0)
        {
            if (_worldsAchievements.Count <= 8)
            {
                LoadAchievementCell(AchievementEnum.Locked, UnlockedWorldsContainer, _worldsAchievements);
                LoadAchievementCell(AchievementEnum.Locked, UnlockedWorldsContainer, _worldsAchievements);
            }

        }
        else
        {
            if (_worldsAchievements.Count <= 7)
            {
                LoadAchievementCell(AchievementEnum.Locked, UnlockedWorldsContainer, _worldsAchievements);
                LoadAchievementCell(AchievementEnum.Locked, UnlockedWorldsContainer, _worldsAchievements);
                LoadAchievementCell(AchievementEnum.Locked, UnlockedWorldsContainer, _worldsAchievements);
            }
            else if (_worldsAchievements.Count == 9)
            {
                LoadAchievementCell(AchievementEnum.Locked, UnlockedWorldsContainer, _worldsAchievements);
            }

        }

        // The word thresholds are cumulative, so 120 found words earns the 25, 50 and 100 cells,
        // giving three cells out of a maximum of six.
        int guessedWords = userData.FoundWordsCount;


        if (guessedWords >= 25)
        {
            LoadAchievementCell(AchievementEnum.Found_25, GuessedWordsContainer, _guessedWordsAchievements);
        }

        if (guessedWords >= 50)
        {
            LoadAchievementCell(AchievementEnum.Found_50, GuessedWordsContainer, _guessedWordsAchievements);
        }

        if (guessedWords >= 100)
        {
            LoadAchievementCell(AchievementEnum.Found_100, GuessedWordsContainer, _guessedWordsAchievements);
        }

        if (guessedWords >= 200)
        {
            LoadAchievementCell(AchievementEnum.Found_200, GuessedWordsContainer, _guessedWordsAchievements);
        }

        if (guessedWords >= 500)
        {
            LoadAchievementCell(AchievementEnum.Found_500, GuessedWordsContainer, _guessedWordsAchievements);
        }

        if (guessedWords >= 1000)
        {
            LoadAchievementCell(AchievementEnum.Found_1000, GuessedWordsContainer, _guessedWordsAchievements);
        }

        // Same even padding as the world group with a cap of six: 0→2, 3→6, 4→6, 5→6 with one
        // Locked cell, and 6 gets none.
        if (_guessedWordsAchievements.Count % 2 == 0)
        {
            if (_guessedWordsAchievements.Count <= 4)
            {
                LoadAchievementCell(AchievementEnum.Locked, GuessedWordsContainer, _guessedWordsAchievements);
                LoadAchievementCell(AchievementEnum.Locked, GuessedWordsContainer, _guessedWordsAchievements);
            }

        }
        else
        {
            if (_guessedWordsAchievements.Count <= 3)
            {
                LoadAchievementCell(AchievementEnum.Locked, GuessedWordsContainer, _guessedWordsAchievements);
                LoadAchievementCell(AchievementEnum.Locked, GuessedWordsContainer, _guessedWordsAchievements);
                LoadAchievementCell(AchievementEnum.Locked, GuessedWordsContainer, _guessedWordsAchievements);
            }
            else if (_guessedWordsAchievements.Count == 5)
            {
                LoadAchievementCell(AchievementEnum.Locked, GuessedWordsContainer, _guessedWordsAchievements);
            }
            
        }

        // Each pair of cells adds one 370-unit row, using integer division before multiplying. For
        // example, world 3 (6 cells) with 120 words (6 cells) gives 500 + 3·370 + 3·370 = 2720.
        float baseRectHeight = 500f;
        float totalHeight = baseRectHeight + (_worldsAchievements.Count/2 * 370) + (_guessedWordsAchievements.Count/2 * 370);
        Debug.Log("totalHeight: " + totalHeight);
        ContentRect.sizeDelta = new Vector2(ContentRect.sizeDelta.x, totalHeight);
    }

    



}
