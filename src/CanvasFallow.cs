using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// The canvas of the level's markers. It keeps one hacking marker per target.
/// </summary>
public class CanvasFallow : MonoBehaviour
{
    public static CanvasFallow instance;
    public Sprite[] _imageScan;
    // A FallowImg marker with an Image to fill and a TextMeshProUGUI for its text.
    [SerializeField] private GameObject hackingImg;
    private Dictionary<Transform, FallowImg> hacking = new Dictionary<Transform, FallowImg>();

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Creates the hacking marker over target the first time, then sets its fill to time of start.
    /// </summary>
    public void CreateHacking(Transform target, float start, float time, string text)
    {
        FallowImg img;
        if (!hacking.TryGetValue(target, out img))
        {
            img = Instantiate(hackingImg, transform).GetComponent<FallowImg>();
            img.SetTarget(target, FallowImg.TypeImg.Timer);
            img.gameObject.GetComponentInChildren<TextMeshProUGUI>().text = text;
            hacking.Add(target, img);
        }
        img.SetTimer(start, time);
    }

    public void DestroyHacking(Transform target)
    {
        FallowImg img;
        if (hacking.TryGetValue(target, out img))
        {
            Destroy(img.gameObject);
            hacking.Remove(target);
        }
    }
}
