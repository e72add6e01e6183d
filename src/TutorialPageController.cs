using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One page of the tutorial popup.
/// </summary>
public class TutorialPageController : MonoBehaviour
{
    public Button NextButton;
}
