/*
 * Navigates to the level selection scene. Execute takes no arguments and passes no scene argument
 * to the navigation service.
 */
using UnityEngine;

namespace Words.Commands
{
    public class ShowWorldSelection : MonoBehaviour
    {
        Object _worldSelection;

        void Awake()
        {
            _worldSelection = Resources.Load("Prefabs/HintShop");
        }

        public void Execute()
        {
            NavigationService.Instance.NavigateTo(Models.GameScene.LevelSelectionScene);
        }
    }
}
