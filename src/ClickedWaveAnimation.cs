using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The click ripple of Android canvases: each press on the canvas takes a wave from a pool of
/// PoolSize copies of WaveObject, shows it at the press, grows and fades it, then gives it back.
/// </summary>
public class ClickedWaveAnimation : MonoBehaviour
{
    public GameObject CanvasMain;
    public int PoolSize;
    public GameObject WaveObject;

    private Pool _pool;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ShowWave(Input.mousePosition);
        }
    }

    void ShowWave(Vector3 pressPosition)
    {
        // Made on the first press: AndroidRippleCanvas sets the fields after AddComponent has run
        // Awake, and the canvas's "Start" broadcasts would make a pool again.
        if (_pool == null)
        {
            _pool = gameObject.AddComponent<Pool>();
            _pool.CreatePool(WaveObject, PoolSize);
        }

        GameObject wave = _pool.GetObject();
        // Every wave is still running.
        if (wave == null)
        {
            return;
        }

        wave.transform.SetParent(CanvasMain.transform, false);
        wave.transform.position = pressPosition;
        wave.transform.localScale = Vector3.zero;

        Image image = wave.GetComponent<Image>();
        image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);

        wave.transform.DOScale(1f, 0.5f);
        // Deactivating gives the wave back to the pool.
        image.DOFade(0f, 0.5f).OnComplete(() => wave.SetActive(false));
    }
}
