/*
 * Plays a freeze effect on its object. Freeze starts a growth phase in which a timer raises the
 * material's _Height and the projector size, scales the object up to its stored size and slows the
 * root Animator toward zero. When the offset duration runs out, a thaw phase waits timeFreeze
 * seconds, then shrinks everything back and raises the animator speed toward 1. When the root is
 * the player, its joystick speed limit follows the animator speed in both phases.
 */
using UnityEngine;

public class FreezeObject : MonoBehaviour
{
    [SerializeField] Renderer mesh;
    [SerializeField] Projector projector;
    [SerializeField] ParticleSystem particle;
    [SerializeField] private bool start;
    private float timer;
    private float timeFreeze = 0.5f;
    private float offset;
    private float max;
    private Material defaultMaterial;
    [SerializeField] private float speed = 1f;
    private Vector3 scale;
    private Animator _animator;

    // Start is called before the first frame update
    void Start()
    {
        mesh.material.SetFloat("_Height", 0f);
        defaultMaterial = mesh.material;
        // The renderer gets its own copy of the material, so changes to _Height stay on this
        // object.
        mesh.material = Instantiate(defaultMaterial);
        mesh.enabled = false;
        projector.orthographicSize = 0f;
        projector.enabled = false;
        scale = transform.localScale;
        // The object starts hidden at zero scale, and scale holds the size it grows back to.
        transform.localScale = Vector3.zero;
        _animator = transform.root.GetComponent<Animator>();
    }

    public void Freeze(float offset = 0.04f, float max = 1.19f)
    {
        // offset is how long, in seconds, the growth phase lasts; calling Freeze again restarts
        // that phase and keeps the object frozen.
        start = true;
        this.max = max;
        this.offset = offset;
    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            // timeFreeze is refilled on every active frame, so thawing begins 0.5 seconds after
            // the growth phase ends.
            timeFreeze = 0.5f;
            if (!mesh.enabled)
            {
                mesh.enabled = true;
            }
            if (!projector.enabled)
            {
                projector.enabled = true;
            }
            // timer stops growing at max, so with speed 1 and the default max of 1.19 it takes
            // about 1.19 seconds of active time to reach full height.
            if (timer < max)
            {
                timer += Time.deltaTime * speed;
                mesh.material.SetFloat("_Height", timer); projector.orthographicSize = timer;
                if (!particle.isPlaying)
                {
                    particle.Play();
                }

                transform.localScale = Vector3.Lerp(transform.localScale, scale, Time.deltaTime * speed * 2f);

                if (_animator != null)
                {
                    _animator.speed -= Time.deltaTime * speed;
                    if (_animator.speed < 0)
                        _animator.speed = 0;

                    if(transform.root == PlayerController.instance.transform)
                        PlayerController.instance.maxSpeedJoystic = _animator.speed;
                }
            }
            offset -= Time.deltaTime;
            if (offset < 0f)
            {
                start = false;
            }
        }
        else
        {
            timeFreeze -= Time.deltaTime;
            if (timeFreeze < 0f)
            {
                if (timer > 0f)
                {

                    // Thawing lowers timer by one unit per second, whatever speed is set to.
                    timer -= Time.deltaTime;
                    mesh.material.SetFloat("_Height", timer); projector.orthographicSize = timer;

                    transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 2f);

                    if (_animator != null)
                    {
                        _animator.speed += Time.deltaTime;
                        if (_animator.speed > 1f)
                            _animator.speed = 1f;

                        if (transform.root == PlayerController.instance.transform)
                            PlayerController.instance.maxSpeedJoystic = _animator.speed;
                    }
                }
                else
                {
                    // Once timer is back to zero, the mesh and projector are hidden and the
                    // particles stop.
                    if (mesh.enabled)
                    {
                        mesh.enabled = false;
                    }
                    if (projector.enabled)
                    {
                        projector.enabled = false;
                    }
                    particle.Stop();
                }
            }
        }
    }
}
