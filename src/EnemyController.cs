using System.Collections;
using UnityEngine;

/// <summary>
/// A guard of the base. Its ai learns where the intruder is from alarms and from other guards.
/// </summary>
public class EnemyController : MonoBehaviour
{
    [System.Serializable]
    public class AI
    {
        public float distanceSee = 10f;
        public float viewAngle = 90f;
        public bool alarm;
        public Vector3 coordinates;

        public void GetAlarm(Transform target)
        {
            alarm = true;
            coordinates = target.position;
        }

        public void GetCoordinates(Transform target)
        {
            coordinates = target.position;
        }
    }

    public AI ai = new AI();
    public int lifeLevel;
    public int lenghtViewLevel;
    public int viewAngleLevel;
    public float life = 100f;

    private IEnumerator Start()
    {
        ControlGame.instance.enemyController.Add(this);
        _Start();
        // One frame later, after the level's _Start has cleared GameControllInLevel's lists.
        yield return null;
        GameControllInLevel.instance.SetEnemyController(this);
    }

    public void _Start()
    {
        if (ControlGame.instance.editor)
            return;
        life = ImprovementPlayer.GetData("Enemy", "Life", lifeLevel);
        ai.distanceSee = ImprovementPlayer.GetData("Enemy", "LenghtView", lenghtViewLevel);
        ai.viewAngle = ImprovementPlayer.GetData("Enemy", "ViewAngle", viewAngleLevel);
    }
}
