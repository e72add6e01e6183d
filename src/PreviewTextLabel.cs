/*
 * Mirrors WordPreviewService's current word into a Text component. It subscribes to OnWordChanged
 * while enabled and unsubscribes when disabled, and Start clears the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreviewTextLabel : MonoBehaviour
{
    private Text _textComponent;

    void Start()
    {
        _textComponent = this.gameObject.GetComponent<Text>();
        _textComponent.text = string.Empty;
    }

    void OnEnable()
    {
        WordPreviewService.Instance.OnWordChanged += onWordChanged;
    }

    void OnDisable()
    {
		WordPreviewService.Instance.OnWordChanged -= onWordChanged;
    }

    void onWordChanged(string newWord)
    {
        _textComponent.text = newWord;
    }
}
