/*
 * Button helpers that tie interactivity to the platform: Android buttons lose their transition and
 * gain a Mask.
 */
using UnityEngine.UI;

namespace Words.Extensions
{
	public static class UIExtensions
	{
		/// <summary>
		/// Only enabling changes the transition; disabling leaves the transition and any mask as
		/// they were.
		/// </summary>
		public static void SetInteractable(this Button button, bool interactable)
		{
			button.interactable = interactable;
			if (interactable)
			{
				if (RuntimeFlags.IsAndroid)
				{
					button.transition = Selectable.Transition.None;
					button.AddMask();
				}
				else
				{
					button.transition = Selectable.Transition.ColorTint;
				}
			}
		}

		public static void AddMask(this Button button)
		{
			button.gameObject.AddComponent<Mask>();
		}
		
		public static void RemoveMask(this Button button)
		{
			var mask = button.GetComponent<Mask>();
			if (mask != null)
			{
				UnityEngine.Object.Destroy(mask);
			}
		}
	}
}
