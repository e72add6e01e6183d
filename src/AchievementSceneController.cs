/*
 * Holds the achievements scene's back navigation to the starting scene; its localization step has
 * no body.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;

public class AchievementSceneController : MonoBehaviour 
{
    void Start ()
    {
        LocalizeStrings();
    }
	
	void Update () 
    {
	}

    public void LocalizeStrings()
    {
    }

    public void GoBack()
    {
        NavigationService.Instance.NavigateTo(GameScene.StartingScene);
    }
}
