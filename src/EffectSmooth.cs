/*
 * Moves a Projector's orthographic size toward a target each frame and plays a sound when the
 * projection opens.
 */
using UnityEngine;

public class EffectSmooth : MonoBehaviour
{
    Projector _projector;
    [SerializeField] float speed = 1f;
    float size;
    // Start is called before the first frame update
    void Start()
    {
        _projector = GetComponent<Projector>();
    }

    public void Set(bool _open, float _size)
    {
        if (_projector != null)
        {
            // Every Set restarts the size from zero, so opening always grows from nothing and
            // closing hides the projection at once.
            _projector.orthographicSize = 0f;
        }
        if (_open)
        {
            size = _size;
            AudioManager.Play("OpenThrow");
        }
        else
        {
            size = 0f;
        }
    }

    void Update()
    {
        _projector.orthographicSize = Lerp(_projector.orthographicSize, size, Time.deltaTime * speed);
    }

    /// <summary>
    /// Steps toward b by b*t per call rather than by a share of the gap; with b at 2 and t at 0.1,
    /// each step is 0.2.
    /// </summary>
    float Lerp(float a, float b, float t)
    {
        if (a > b)
        {
            a -= (b * t);
        }

        if (a < b)
        {
            a += (b * t);
        }

        return a;
    }
}
