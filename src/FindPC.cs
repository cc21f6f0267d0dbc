/*
 * Shows a label over a world target and moves it every frame with the same viewport-to-canvas
 * conversion as FallowImg, but without clamping and with a fixed vertical offset. SetData sets the
 * target and the text, and Close destroys the label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FindPC : MonoBehaviour
{
    [HideInInspector]
    public Transform target;
    private Camera cam;
    private RectTransform panel;
    private RectTransform canvasRect;
    public float offset;
    [SerializeField] private TextMeshProUGUI _text;

    void Start()
    {
        // The camera is read only once here, so Camera.main must exist when the label starts.
        cam = Camera.main;
        canvasRect = transform.parent.GetComponent<RectTransform>();
        panel = GetComponent<RectTransform>();
        Fallow();
    }

    public void SetData(Transform _target, int typeGameObj, int value)
    {
        target = _target;
        // A typeGameObj of 1 uses the crypto sprite prefix and any other type the info prefix.
        // A value of zero or less shows "...".
        _text.text = value > 0 ? ((typeGameObj == 1 ? UI.textSprite.crypto : UI.textSprite.infoEncript) + value.ToString()) : "...";
    }

    void Update()
    {
        Fallow();
    }

    void Fallow()
    {
        // Without a target, the label stays where it last was.
        if (target != null)
        {
            Vector2 _position = cam.WorldToViewportPoint(target.position);
            Vector2 _anchoredPos = new Vector2(
            ((_position.x * canvasRect.sizeDelta.x) - canvasRect.sizeDelta.x * 0.5f),
            ((_position.y * canvasRect.sizeDelta.y) - canvasRect.sizeDelta.y * 0.5f));

            panel.anchoredPosition = _anchoredPos + new Vector2(0f, offset);
        }
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
