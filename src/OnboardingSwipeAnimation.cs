/*
 * Loops a hand pointer across a set of tiles. Each pass fades the hand and arrow in, moves the
 * hand to each tile's local position, tilts it at the first tile, straightens it and fades it out,
 * then starts over. Reset rewinds and kills the running loop.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;
using Words.Extensions;

public class OnboardingSwipeAnimation : MonoBehaviour
{
    public SpriteRenderer Hand;
    public Transform[] Tiles;

    private Sequence _currentAnimation;

    public SpriteRenderer Arrow;

    void Awake()
    {
    }

    void Start()
    {
    }

    public void Animate()
    {
        // Calling Reset first means a second call replaces the loop instead of adding another.
        this.Reset();

        var seq = DOTween.Sequence();
        seq.Append(this.Hand.DOFade(1f, 0.1f));
        seq.Join(this.Arrow.DOFade(1f, 0.1f));

        for (int i = 0; i < this.Tiles.Length; i++)
        {
            Transform tile = this.Tiles[i];

            seq.Append(this.Hand.transform.DOLocalMove(tile.localPosition, 0.5f));

            if (i == 0)
            {
                seq.Append(
                    this.Hand.transform.DOLocalRotate(new Vector3(-30, 0, 0), 0.1f));
            }
        }

        seq.Append(this.Hand.transform.DOLocalRotate(Vector3.zero, 0.1f));

        seq.Append(this.Hand.DOColor(this.Hand.color.Fade(0f), 0.25f)
                .SetDelay(0.5f));

        // -1 loops forever; only Reset stops it.
        seq.SetLoops(-1);
        seq.Play();

        _currentAnimation = seq;
    }

    public void Reset()
    {
        if (_currentAnimation != null)
        {
            // Rewinding before Kill puts the hand back to its start position, rotation and colour.
            _currentAnimation.Rewind(true);
            _currentAnimation.Kill(false);
            _currentAnimation = null;
        }
    }
}
