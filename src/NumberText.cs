/*
 * Shows an integer in the Text component on the same object, rewriting the text each time Value is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberText : MonoBehaviour
{
    private Text _textComp;
    private int _value;

    void Awake()
    {
        _textComp = GetComponent<Text>();
    }

    public int Value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;

            // Until Awake has cached the component, setting Value only stores the number.
            if (_textComp != null)
            {
                _textComp.text = _value.ToString();
            }
        }
    }
}
