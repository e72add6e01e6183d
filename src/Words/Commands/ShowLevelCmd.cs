/*
 * Opens the game scene and passes the chosen level to the navigation service as the scene
 * argument.
 */
using UnityEngine;
using Models;
using Words.Commands;

namespace Words.Commands
{
    public class ShowLevelCmd : MonoBehaviour
    {
        public void Execute(Level level)
        {
            NavigationService.Instance.NavigateTo(GameScene.GameScene, level);
        }
    }
}
