using UnityEngine;

/// <summary>
/// A laser on a timer; its animation turns the beam on and off and ends it.
/// </summary>
public class TimerLaser : MonoBehaviour
{
    [SerializeField] private GameObject beam;
    public int powerLevel;
    public int stabilityLvlLevel;

    private void Start()
    {
        ControlGame.instance.laser.Add(this);
    }

    public void Fire(bool fire)
    {
        beam.SetActive(fire);
    }

    public void End()
    {
        ControlGame.instance.laser.Remove(this);
        Destroy(gameObject);
    }
}
