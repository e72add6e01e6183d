using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the full-screen Image on this object in (direction 1) or out (direction -1) over time.
/// </summary>
public class Fading : MonoBehaviour
{
    public float fadeSpeed = 0.8f;

    private Image _overlay;
    private float _alpha = 0f;
    private int _fadeDir = 0;

    void Awake()
    {
        _overlay = GetComponent<Image>();
    }

    void Update()
    {
        _alpha = Mathf.Clamp01(_alpha + _fadeDir * fadeSpeed * Time.deltaTime);
        Color color = _overlay.color;
        _overlay.color = new Color(color.r, color.g, color.b, _alpha);
    }

    public void BeginFade(int direction)
    {
        _fadeDir = direction;
    }
}
