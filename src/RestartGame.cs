using UnityEngine;

/// <summary>
/// This command restart level on the game screen.
/// </summary>
public class RestartGame : MonoBehaviour
{
	public GameController gameController;
	
    /// <summary>
    /// Finishes all running tweens first so none still moves objects while the level restarts.
    /// </summary>
    public void Execute(bool skipedTutorial = false)
    {
        DG.Tweening.DOTween.CompleteAll();
        gameController.Restart(skipedTutorial);        
    }
}
