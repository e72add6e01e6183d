/*
 * On Android, replaces the built-in tint feedback of the canvas's buttons with a click-wave
 * animation and a mask per button. Elsewhere it sets ColorTint on the buttons. Buttons created
 * later are passed through NewButtonAdded.
 */
using UnityEngine;
using UnityEngine.UI;
using Words.Extensions;

public class AndroidRippleCanvas : MonoBehaviour
{
	private void Awake()
	{
		if (RuntimeFlags.IsAndroid)
		{
			var clickedWaveAnimation = gameObject.AddComponent<ClickedWaveAnimation>();
			clickedWaveAnimation.CanvasMain = gameObject;
			clickedWaveAnimation.PoolSize = 5;
			clickedWaveAnimation.WaveObject = Resources.Load("Prefabs/ClickedRound") as GameObject;

			// The true argument includes inactive buttons, whereas the non-Android branch below
			// only reaches buttons active at Awake.
			var buttons = GetComponentsInChildren<Button>(true);
			foreach (var button in buttons) {
				button.transition = Selectable.Transition.None;
				UIExtensions.AddMask(button);
			}
		}
		else
		{
			var buttons = GetComponentsInChildren<Button>();
			foreach (var button in buttons) {
				button.transition = Selectable.Transition.ColorTint;
			}
		}
	}

    /// <summary>
    /// Passes the button's own interactable state back through the SetInteractable extension, so a
    /// button created after Awake also goes through that extension. A null button is ignored.
    /// </summary>
    public void NewButtonAdded(Button button)
    {
        if (button != null)
        {
            button.SetInteractable(button.interactable);
        }
    }

}
