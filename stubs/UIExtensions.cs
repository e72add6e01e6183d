// Small working replacements, written for this project from the game's calls, for two vendored
// UI helpers: EasyTween (opens or closes its object, animated with the DOTween stand-in) and the
// UI Extensions VRInputModule (keeps the VR cursor's position and presses the button it submits).
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EasyTween : MonoBehaviour
{
    public RectTransform rectTransform;
    public float Duration = 0.3f;
    bool opened;

    /// <summary>Opens the object (scaling in from nothing) if closed, closes it (scaling out, then hiding) if open.</summary>
    public void OpenCloseObjectAnimation()
    {
        Transform target = rectTransform != null ? rectTransform : transform;
        opened = !opened;
        if (opened)
        {
            target.gameObject.SetActive(true);
            target.DOScale(0f, Duration).From();
        }
        else
        {
            var scale = target.localScale;
            target.DOScale(0f, Duration).OnComplete(() => { target.gameObject.SetActive(false); target.localScale = scale; });
        }
    }
}

namespace UnityEngine.UI.Extensions
{
    public class VRInputModule
    {
        public static Vector3 cursorPosition;
        public static void PointerEnter(GameObject obj) { }
        public static void PointerExit(GameObject obj) { }

        /// <summary>Presses the object's button, as a click on it would.</summary>
        public static void PointerSubmit(GameObject obj)
        {
            var button = obj.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
        }
    }
}
