using UnityEngine;

/// <summary>
/// The level's scores. Each type's value is the points it gives.
/// </summary>
public class ScoreLevel : MonoBehaviour
{
    public static ScoreLevel instance;
    public enum TypeLevelScore { HackingDoor = 10 }
    public enum TypeShadowScore { HackingDoor = 5, EnemyView = 20 }
    public int levelScore;
    public int shadowScore;

    private void Awake()
    {
        instance = this;
    }

    public void _Start()
    {
        levelScore = 0;
        shadowScore = 0;
    }

    public static void SetLevelScore(TypeLevelScore type)
    {
        instance.levelScore += (int)type;
    }

    /// <summary>
    /// minus takes the points away, as being seen does.
    /// </summary>
    public static void SetShadowScore(TypeShadowScore type, bool minus = false)
    {
        instance.shadowScore += minus ? -(int)type : (int)type;
    }
}
