/*
 * Fills an image by value divided by the first start value received, so 40 of 100 gives 0.4.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyLive : MonoBehaviour
{
    [SerializeField] Image img;
    float startValue = -1f;

    public void SetValue(float _startValue, float value)
    {
        // -1 marks the start value as unset, and any later start values are ignored.
        if (startValue == -1f)
        {
            startValue = _startValue;
        }
        img.fillAmount = value / startValue;
    }
}
