/*
 * Builds a circle of segments evenly spaced points in the local XY plane of a LineRenderer; Set
 * sizes the line and places the points.
 */
using UnityEngine;

public class DrawCircle : MonoBehaviour
{
    public int segments;
    float xradius;
    float yradius;
    private LineRenderer line;

    public void Set(float _radius)
    {
        line = GetComponent<LineRenderer>();
        xradius = yradius = _radius;
        line.positionCount = segments;
        CreatePoints();
    }

    private void CreatePoints()
    {
        float x;
        float y;
        float z = 0f;

        // The points start at 20 degrees and step by 360/segments, so 18 segments give 20-degree
        // steps; sine drives x and cosine drives y.
        float angle = 20f;

        for (int i = 0; i < segments; i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * xradius;
            y = Mathf.Cos(Mathf.Deg2Rad * angle) * yradius;

            line.SetPosition(i, new Vector3(x, y, z));

            angle += (360f / segments);
        }
    }
}
