/*
 * Stops every child particle system, active or not, from emitting on its own, then fires them on
 * demand. Awake turns off looping and continuous emission. Burst activates each system, sets its
 * playback speed to Speed and emits Emission particles at once.
 */
using DG.Tweening;
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    private ParticleSystem[] _particles;
    public float Speed;
    public int Emission;

    private void Awake()
    {
        _particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem ps in _particles)
        {
            ps.loop = false;
            ps.emissionRate = 0;
            ps.enableEmission = false;
        }
    }

    public void Burst()
    {
        int index = 0;
        foreach (ParticleSystem ps in _particles)
        {
            Debug.Log("Bursting particles " + (++index));
            ps.gameObject.SetActive(true);
            ps.playbackSpeed = Speed;
            ps.Emit(Emission);
        }
    }
}
