using UnityEngine;

/// <summary>
/// Opens and closes the panel it sits on, playing its "Open" animation when it has an Animator.
/// </summary>
public class AnimationMenu : MonoBehaviour
{
    public void Play()
    {
        gameObject.SetActive(true);
        Animator animator = GetComponent<Animator>();
        if (animator != null)
            animator.Play("Open");
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
