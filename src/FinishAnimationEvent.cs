/*
 * Animation events call these methods to raise flags marking the total score, shadow score and
 * info animations as finished, with a sound for the last two; nothing here resets the flags.
 */
using UnityEngine;

public class FinishAnimationEvent : MonoBehaviour
{
    [HideInInspector]
    public bool totalScoreFinish;
    [HideInInspector]
    public bool totalShadowFinish;
    [HideInInspector]
    public bool infoFinish;

    public void SetTotalScore()
    {
        totalScoreFinish = true;
    }

    public void SetTotalShadow()
    {
        totalShadowFinish = true;
        AudioManager.Play("ScoreEffect");
    }

    public void SetInfo()
    {
        infoFinish = true;
        AudioManager.Play("RightPanel");
    }
}
