/*
 * Keeps a UI marker over a world-space target each frame by converting the target's viewport
 * position into an anchored position on the parent canvas. SetTarget must run before Start,
 * because Start reads target for button markers and calls Fallow at once. SetTarget also picks the
 * marker sprite and, for timer markers, the image that SetTimer fills. Button-style markers follow
 * the target freely, while the other types are clamped inside screen margins divided by the canvas
 * scale factor. When destroyWithoutTarget is set, a marker whose target is gone removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FallowImg : MonoBehaviour
{
    public enum Type { Button, Arrow, ItemButton };
    public Type _type;
    public float offset;
    private float maxY;
    private float maxX;

    [SerializeField] private TextMeshProUGUI lang;
    [SerializeField] private string nameLang;

    [HideInInspector]
    public Transform target;
    private Camera cam;
    private RectTransform panel;
    private RectTransform canvasRect;
    private float sizeContent;

    public enum TypeImg { Enemy, Item, Server, Timer, Camera}
    public TypeImg typeImg;
    private Image imgTimer;
    [SerializeField] private float offsetScreen = 15f;
    [SerializeField] private float offsetScreenY = 15f;
    [SerializeField] private float offsetScreenY_down = 15f;
    [SerializeField] private bool copyOffeset = true;
    [SerializeField] private bool destroyWithoutTarget;

    void Start()
    {
        // copyOffeset makes the bottom margin equal to the top margin.
        if(copyOffeset)
            offsetScreenY_down = offsetScreenY;
        if(lang != null)
        {
            lang.text = LocalizationManager.GetWord(nameLang);
        }
        if (Camera.main != null)
        {
            cam = Camera.main;
        }
        canvasRect = transform.parent.GetComponent<RectTransform>();
        panel = GetComponent<RectTransform>();
        if (_type == Type.Button)
        {
            GetComponent<ButtonFallow>().target = target.gameObject;
        }
        // Half the screen size is computed only here, with integer division, so later resolution
        // changes are not picked up.
        maxY = Screen.height / 2;
        maxX = Screen.width / 2;
        sizeContent = canvasRect.GetComponent<SizeContent>().scaleFactor;
        Fallow();
    }

    public void SetTarget(Transform _target, TypeImg _typeImg)
    {
        target = _target;
        if (_typeImg == TypeImg.Enemy)
        {
            // Sprites come from CanvasFallow's _imageScan by fixed index: 0 for enemy, 1 for item,
            // 2 for server and 3 for camera.
            GetComponent<Image>().sprite = CanvasFallow.instance._imageScan[0];
        }
        if (_typeImg == TypeImg.Item)
        {
            GetComponent<Image>().sprite = CanvasFallow.instance._imageScan[1];

            // While the drone is of the loot type, an item marker also points a new DroneAbility
            // at the item.
            if (DroneController.instance != null && DroneController.instance._type == DroneController.Type.loot)
            {
                DroneAbility _ability = new DroneAbility();
                _ability.SetTarget(_target);
            }
        }
        if (_typeImg == TypeImg.Server)
        {
            GetComponent<Image>().sprite = CanvasFallow.instance._imageScan[2];
        }
        if (_typeImg == TypeImg.Camera)
        {
            GetComponent<Image>().sprite = CanvasFallow.instance._imageScan[3];
        }
        if (_typeImg == TypeImg.Timer)
        {
            imgTimer = GetComponent<Image>();
        }
    }

    void Update()
    {
        Fallow();
    }

    void Fallow()
    {
        if(target != null)
        {
            // When there is no main camera, the camera on FallowCamera is used.
            if(cam == null)
            {
                if (Camera.main != null)
                {
                    cam = Camera.main;
                }
                else
                    cam = FallowCamera.instance.gameObject.GetComponent<Camera>();

            }
            Vector2 _position = cam.WorldToViewportPoint(target.position);
            // Viewport coordinates run from 0 to 1 and are shifted to a centre origin, so x of
            // 0.75 on an 800-wide canvas gives 600 - 400 = 200.
            Vector2 _anchoredPos = new Vector2(
            ((_position.x * canvasRect.sizeDelta.x) - canvasRect.sizeDelta.x * 0.5f),
            ((_position.y * canvasRect.sizeDelta.y) - canvasRect.sizeDelta.y * 0.5f));

            if (_type == Type.Button || _type == Type.ItemButton)
            {
                panel.anchoredPosition = _anchoredPos + new Vector2(0f, offset);
            }
            else
            {
                // With Screen.width at 1080, offsetScreen at 15 and a scale factor of 1, x stays
                // within -525 to 525; offset is added to y before clamping.
                Vector2 posUi = new Vector2(
                    Mathf.Clamp(_anchoredPos.x, (-maxX + offsetScreen) / sizeContent, (maxX - offsetScreen) / sizeContent),
                    Mathf.Clamp(_anchoredPos.y + offset, (-maxY + offsetScreenY) / sizeContent, (maxY - offsetScreenY_down) / sizeContent));

                panel.anchoredPosition = posUi;

            }
        }
        else if (destroyWithoutTarget)
        {
            Destroy(gameObject);
        }
    }

    public void SetTimer(float startValue, float value)
    {
        // Needs imgTimer, which only SetTarget with TypeImg.Timer sets.
        imgTimer.fillAmount = value / startValue;
    }
}
