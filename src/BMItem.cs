/*
 * Serializable black-market item record: price, delivery time, unlock level, scaling indexes, and
 * level and count; the two view flags stay out of serialization.
 */
using System;
using UnityEngine;

[Serializable]
public class BMItem
{
    public string nameItem;
    public string nameLang;
    public string langDescription;
    public int priceCrypto;
    public int timeDelivery;
    public int unlockedLevel;
    public BlackMarcket.TypeShop type;
    public bool unavailable;
    public bool changedPrice;
    public double indexCrypto;
    public double indexDelidery;
    public double indexUnlocked;
    public bool startLevelChange;
    public int startLevel;
    public int typeGun;
    public int countItem;
    public int goldBuyNow; //Цена для покупки, после вжатия панели.
    public BlackMarcket.Furmula formulaLevel;
    [NonSerialized] public bool view;
    [NonSerialized] public bool viewArrayLevel;
    /// <summary>
    /// BMPanelLevel.Set skips items left false.
    /// </summary>
    public bool enable = true;
    public int id;

    public int level;
    public int count;
    public BMItem()
    {
        if(id == 0)
        {
            // Integer Range excludes the upper bound, so ids run 0 to 99998 and may repeat.
            id = UnityEngine.Random.Range(0, 99999);
        }
    }
}
