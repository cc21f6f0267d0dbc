/*
 * Builds one level's block of the black-market list: Set writes the one-based level label, has
 * BlackMarcket create a panel for each enabled item, resizes after the frame ends, and Update
 * fades the block in.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BMPanelLevel : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI textLevel;
    [SerializeField] Transform parent;
    [SerializeField] RectTransform myRect, contentRect;
    [SerializeField] GridLayoutGroup grid;
    CanvasGroup group;
    bool alpha;
    public void Set(List<BMItem> items, int level)
    {
        group = GetComponent<CanvasGroup>();
        textLevel.text = (level + 1).ToString() + " " + LocalizationManager.GetWord("Level");
        for(int i = 0; i < items.Count; i++)
        {
            if(items[i].enable)  BlackMarcket.instance.CreatePanel(items[i], parent, false);
        }
        group.alpha = 0;
        alpha = true;
        StartCoroutine(_SetSize());
    }

    IEnumerator _SetSize()
    {
        // The content size is copied only after the frame, once layout for the new panels has run.
        yield return new WaitForEndOfFrame();
        myRect.sizeDelta = contentRect.rect.size;
    }
    private void Update() 
    {
        if(alpha && group != null)
        {
            // At 1.2 per second, the fade from 0 takes about 0.83 s.
            group.alpha += Time.deltaTime * 1.2f;
            if(group.alpha >= 1)
            {
                alpha = false;
            }
        }
    }
}
