/*
 * Connects a Button on the same GameObject to a callback that receives an arbitrary payload, so
 * one handler method can serve many spawned buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Words.Commands;
using Models;

public class ButtonClickDataHandler : MonoBehaviour 
{
    public object Data { get; set; }
    public System.Action<object> Handler { get; set; }


    /// <summary>
    /// The listener is added on enable and removed on disable, so toggling the object never stacks
    /// duplicate listeners. A Button component must be present on this GameObject.
    /// </summary>
    void OnEnable()
    {
        Button button = gameObject.GetComponent<Button>();
        button.onClick.AddListener(OnButtonClick);
    }

    void OnDisable()
    {
        Button button = gameObject.GetComponent<Button>();
        button.onClick.RemoveListener(OnButtonClick);
    }

    /// <summary>
    /// Clicks with no Handler assigned do nothing.
    /// </summary>
    void OnButtonClick()
    {
        if (Handler != null)
        {
            Handler(Data);
        }
    }
}
