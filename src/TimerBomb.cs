using UnityEngine;

/// <summary>
/// A bomb on a timer; its animation fires it.
/// </summary>
public class TimerBomb : MonoBehaviour
{
    [SerializeField] private AudioSource soundExplosion;
    [SerializeField] private GameObject effect;

    public void Fire()
    {
        soundExplosion.Play();
        effect.SetActive(true);
    }
}
