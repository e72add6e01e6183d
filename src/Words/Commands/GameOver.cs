/*
 * Changes scene after a 0.9 second delay and passes an optional argument to the navigation
 * service. The one-argument overload passes null.
 */
using UnityEngine;
using System.Collections;
using Models;

namespace Words.Commands
{
    public class GameOver : MonoBehaviour
    {
        public void Execute(GameScene nextScene) 
        {
            Execute(nextScene, null);
        }
        public void Execute(GameScene nextScene, object sceneArgument)
        {
            StartCoroutine(WaitAndChangeScene(nextScene, sceneArgument));
        }


        /// <summary>
        /// Runs as a coroutine on this object, so deactivating or destroying its GameObject during
        /// the wait cancels the navigation.
        /// </summary>
        private IEnumerator WaitAndChangeScene (GameScene nextScene, object sceneArgument)
        {
            yield return new WaitForSeconds(0.9f);
            NavigationService.Instance.NavigateTo(nextScene, sceneArgument);
        }


    }
}
