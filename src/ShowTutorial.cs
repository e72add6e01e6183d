/*
 * Shows the tutorial popup, reusing one under the UI canvas or creating it from a prefab loaded in
 * Awake, and disables tile dragging. If the canvas has a ripple component, each page's Next button
 * is registered with it. Tap-to-continue stays blocked for a quarter second through IsReady.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This command displays tutorial popup.
/// </summary>
public class ShowTutorial : MonoBehaviour
{
    public Canvas UICanvas;
    public DragToMatchWord TileGrid;

    Object _tutorialPrefab;

    void Awake()
    {
        _tutorialPrefab = Resources.Load("Prefabs/TutorialController");
    }

    public void Execute()
    {
        TutorialController tutorial = UICanvas.GetComponentInChildren<TutorialController>();
        if (tutorial == null)
        {
            GameObject tutorialObject = Instantiate(_tutorialPrefab) as GameObject;
            tutorialObject.transform.SetParent(UICanvas.transform, false);
            // A new tutorial starts 1500 units to the right of the canvas centre, whereas the hint
            // shop starts above it.
            tutorialObject.transform.localPosition = new Vector2(1500, 0);

            tutorial = tutorialObject.GetComponent<TutorialController>();
        }

        // IsReady is cleared on every call, even for a reused tutorial, and the coroutine sets it
        // true 0.25 s after Show.
        tutorial.IsReady = false;

        if (TileGrid != null)
        {
            this.TileGrid.enabled = false;
        }
		
		// The ripple component is looked up on the canvas itself, not its children, and is
		// optional.
		AndroidRippleCanvas ripple = UICanvas.GetComponent<AndroidRippleCanvas>();
		if (ripple != null)
		{
			//update new tutorial buttons
			ripple.NewButtonAdded(tutorial.Page1Controller.NextButton);
			ripple.NewButtonAdded(tutorial.Page2Controller.NextButton);
			ripple.NewButtonAdded(tutorial.Page3Controller.NextButton);
			ripple.NewButtonAdded(tutorial.Page4Controller.NextButton);
		}

        tutorial.Show();
        StartCoroutine(enableTapToContinue(tutorial));
    }

    /// <summary>
    /// Runs on this command's object, so IsReady only becomes true if that object stays active
    /// through the 0.25 s wait.
    /// </summary>
    IEnumerator enableTapToContinue(TutorialController tutorial)
    {
        yield return new WaitForSeconds(0.25f);
        tutorial.IsReady = true;
    }
}
