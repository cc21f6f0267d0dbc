/*
 * Passes animation events on to a bomb timer and a laser timer, and turns the laser's firing on or
 * off or ends it.
 */
using UnityEngine;

public class EventAnimation : MonoBehaviour
{
    [SerializeField] TimerBomb timerBomb;
    [SerializeField] TimerLaser laser;

    public void SoundExplosion()
    {
        timerBomb.Fire();
    }

    public void LaserFire()
    {
        laser.Fire(true);
    }

    public void LaserEnd()
    {
        laser.Fire(false);
    }

    public void LaserDestroy()
    {
        laser.End();
    }
}
