/*
 * Reads upgrade values for numbered features (ids 0 to 43) from JSON tables, applies purchases,
 * and drives the upgrade screens. A feature id maps through GetType to a group and through
 * ToSubtype to a slot, so itemData[group][slot] is its record. Each record holds start, type,
 * right, nameSave, index and a per-level lvl array of step and price. IntToName gives the
 * PlayerSave key that holds the feature's level. SetPanel fills a group's bar list; SetFeatures
 * shows one feature and remembers it in type; Finish buys that feature through Improvement, saves,
 * and after a short delay redraws both views and clears the new-card badges that SetSign counts
 * from GetImprovemetCard.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class ImprovementPlayer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; no other assignment to it appears here.
    /// </summary>
    public static ImprovementPlayer instance;

    /// <summary>
    /// UI containers chosen by IndexParent: panel groups 0-3 use slot 0, 8-11 use slot 1, and 4-7
    /// and 12 use slot 2.
    /// </summary>
    [SerializeField]
    private Transform[] _parent;

    /// <summary>
    /// Upgrade table, read by string keys in the static GetData overloads and by group then slot
    /// number elsewhere; each record has type, right, start, nameSave, index and a lvl array of
    /// step and price entries.
    /// </summary>
    public static LitJson.JsonData itemData;
    /// <summary>
    /// Flat table of named numbers read by GetData(string).
    /// </summary>
    public static LitJson.JsonData dataFeatures;

    /// <summary>
    /// Group last drawn by SetPanel, redrawn by _Effect after a purchase.
    /// </summary>
    private int typePlayer;
    /// <summary>
    /// Feature id last passed to SetFeatures; Finish upgrades this one, and it is stored even when
    /// InScene makes SetFeatures return early.
    /// </summary>
    private int type;
    /// <summary>
    /// Badge counts per category, raised by SetSign and zeroed by CloseSign.
    /// </summary>
    private int signPlayer;
    private int signFurniture;
    private int signGuard;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Value of a feature at level lvl: start plus the steps of all levels below lvl, or minus them
    /// when right is true. With start 100, steps 10, 20, 30 and lvl 2, the sum is 30, giving 130,
    /// or 70 when right. The step at lvl is added and subtracted again, so it leaves the result
    /// unchanged, but lvl must still index an existing level for the lookup to succeed.
    /// </summary>
    public static float GetData(string nameData, string subname, int lvl)
    {
        bool isFloat = itemData[nameData][subname]["type"].ToString() == "float";
        bool right = itemData[nameData][subname]["right"].ToString() == "true";
        // An int record's start goes through int.Parse before widening, so such records need a
        // whole-number start.
        float start = isFloat ? float.Parse(itemData[nameData][subname]["start"].ToString()) : int.Parse(itemData[nameData][subname]["start"].ToString());
        float step = float.Parse(itemData[nameData][subname]["lvl"][lvl]["step"].ToString());
        float sum = 0.0f;

        for (int index = 0; index < lvl; ++index)
        {
            sum += float.Parse(itemData[nameData][subname]["lvl"][index]["step"].ToString());
        }

        return step + (right ? start - sum : start + sum) - step;
    }

    /// <summary>
    /// Returns only the step of level lvl, not a running total; int.Parse needs that step to be a
    /// whole number.
    /// </summary>
    public static int GetDataCurrent(string nameData, string subname, int lvl)
    {
        int step = int.Parse(itemData[nameData][subname]["lvl"][lvl]["step"].ToString());
        return step;
    }

    /// <summary>
    /// Level 0 gives start; any higher level gives start plus the single step of the level below,
    /// not a sum. With start 5 and steps 2, 4, level 2 gives 9.
    /// </summary>
    public static int GetDataInt(string nameData, string subname, int lvl)
    {
        int start = int.Parse(itemData[nameData][subname]["start"].ToString());
        int step = int.Parse(itemData[nameData][subname]["lvl"][lvl == 0 ? lvl : lvl - 1]["step"].ToString());
        return lvl == 0 ? start : step + start;
    }

    public static float GetData(string nameData)
    {
        return float.Parse(dataFeatures[nameData].ToString());
    }

    /// <summary>
    /// Panel height for each group id 0 to 12; any other id gives -1.
    /// </summary>
    private float SizePanel(int value)
    {
        float size = -1f;
        if (value == 0)
            size = 425f;
        if (value == 1)
            size = 285f;
        if (value == 2)
            size = 430f;
        if (value == 3 || value == 9 || value == 10 || value == 11)
            size = 175f;
        if (value == 4)
            size = 230f;
        if (value == 5)
            size = 375f;
        if (value == 6 || value == 7 || value == 12)
            size = 180f;
        if (value == 8)
            size = 235f;
        return size;
    }

    /// <summary>
    /// Picks the _parent slot for a group; ids outside 0 to 12 give -1.
    /// </summary>
    private int IndexParent(int value)
    {
        int index = -1;
        if (value == 0 || value == 1 || value == 2 || value == 3)
            index = 0;
        if (value == 4 || value == 5 || value == 6 || value == 7 || value == 12)
            index = 2;
        if (value == 8 || value == 9 || value == 10 || value == 11)
            index = 1;
        return index;
    }

    /// <summary>
    /// Position of a feature id inside its group's list, matching GetType: for example ids 10 to 14
    /// become 0 to 4, and 39 and 40 become 5 and 6, in group 2. Ids up to 5 pass through unchanged,
    /// negative ones included; ids not listed give -1.
    /// </summary>
    private int ToSubtype(int value)
    {
        int subtype = -1;
        if (value <= 5)
            subtype = value;
        if (value == 43)
            subtype = 6;
        if (value == 6)
            subtype = 0;
        if (value == 7)
            subtype = 1;
        if (value == 8)
            subtype = 2;
        if (value == 9)
            subtype = 3;
        if (value == 10)
            subtype = 0;
        if (value == 11)
            subtype = 1;
        if (value == 12)
            subtype = 2;
        if (value == 13)
            subtype = 3;
        if (value == 14)
            subtype = 4;
        if (value == 39)
            subtype = 5;
        if (value == 40)
            subtype = 6;
        if (value == 15)
            subtype = 0;
        if (value == 16)
            subtype = 1;
        if (value == 25)
            subtype = 0;
        if (value == 26)
            subtype = 1;
        if (value == 27)
            subtype = 2;
        if (value == 28)
            subtype = 0;
        if (value == 29)
            subtype = 1;
        if (value == 30)
            subtype = 2;
        if (value == 31)
            subtype = 3;
        if (value == 32)
            subtype = 4;
        if (value == 33)
            subtype = 5;
        if (value == 34)
            subtype = 0;
        if (value == 35)
            subtype = 1;
        if (value == 36)
            subtype = 0;
        if (value == 37)
            subtype = 1;
        if (value == 41)
            subtype = 0;
        if (value == 42)
            subtype = 1;
        if (value == 17)
            subtype = 0;
        if (value == 18)
            subtype = 1;
        if (value == 19)
            subtype = 2;
        if (value == 22)
            subtype = 0;
        if (value == 23)
            subtype = 1;
        if (value == 24)
            subtype = 0;
        if (value == 38)
            subtype = 1;
        if (value == 20)
            subtype = 0;
        if (value == 21)
            subtype = 1;
        return subtype;
    }

    /// <summary>
    /// Builds one bar entry per record in group _typeImp and hands them to UIMenu with that group's
    /// height and parent. Each entry's fill img is the current value over a bound: start plus all
    /// steps for rising stats, or start itself when right is true. With start 100, steps 10, 20, 30
    /// and a saved 130, the fill is 130 / 160.
    /// </summary>
    public void SetPanel(int _typeImp)
    {
        UIMenu.Features[] features = new UIMenu.Features[itemData[_typeImp].Count];
        for (int index = 0; index < itemData[_typeImp].Count; index++)
        {
            JsonData item = itemData[_typeImp][index];
            UIMenu.Features feature = new UIMenu.Features();
            // Every pass over the record's fields recomputes the same values from the record, so
            // the entry keeps the last pass's result.
            for (int field = 0; field < item.Count; field++)
            {
                int featureIndex = int.Parse(item["index"].ToString());
                feature.name = LocalizationManager.GetWord("Features_" + featureIndex);
                // Level text is the saved level number followed by the localized level word.
                feature.level = PlayerSave.GetInt(IntToName(featureIndex), false) + " " + LocalizationManager.GetWord("Lvl");
                bool right = item["right"].ToString() == "true";
                feature.right = right;
                bool isFloat = item["type"].ToString() == "float";
                float total = 0f;
                float start = isFloat ? float.Parse(item["start"].ToString()) : int.Parse(item["start"].ToString());
                for (int lvl = 0; lvl < item["lvl"].Count; lvl++)
                {
                    total += float.Parse(item["lvl"][lvl]["step"].ToString());
                }
                string nameSave = item["nameSave"].ToString();
                // PercentItemYes keeps its value in percent as the first entry of a saved float
                // array, so it is divided by 100 instead.
                if (nameSave != "PercentItemYes")
                {
                    feature.img = (isFloat ? PlayerSave.GetFloat(nameSave, false) : PlayerSave.GetInt(nameSave, false)) / (!right ? total + start : start);
                    // Records saved under Not keep no stored value, so the current value is
                    // rebuilt from the saved level.
                    if (nameSave == "Not")
                    {
                        int level = PlayerSave.GetInt(IntToName(featureIndex), false);
                        float current = 0f;
                        // Record 35 does not accumulate: its current value is the previous level's
                        // step alone, or 0 at level 0.
                        if (item["index"].ToString() != "35")
                        {
                            float sum = 0f;
                            for (int lvl = 0; lvl < level; lvl++)
                            {
                                sum += float.Parse(item["lvl"][lvl]["step"].ToString());
                            }
                            // Start plus the steps below the saved level, or minus them when
                            // right; the field terms cancel out.
                            current = field + (!right ? start + sum : start - sum) - field;
                        }
                        else
                        {
                            current = level == 0 ? 0f : float.Parse(item["lvl"][level - 1]["step"].ToString());
                        }
                        feature.img = current / (!right ? total + start : start);
                    }
                }
                else
                {
                    feature.img = PlayerSave.GetArrayFloat(nameSave)[0] / 100f;
                }
            }
            features[index] = feature;
        }
        // IndexParent must yield 0 to 2 for this group, since its result indexes _parent directly.
        UIMenu.instance.SetFeatures(features, SizePanel(_typeImp), _parent[IndexParent(_typeImp)]);
        typePlayer = _typeImp;
    }

    /// <summary>
    /// Shows the description for feature id value. It finds the record and works out the current
    /// value, the bound, the next step, the price, whether a card is owned and whether the level
    /// has reached 10, then passes all of these to UIMenu.
    /// </summary>
    public void SetFeatures(int value)
    {
        int group = GetType(value, false);
        int subtype = ToSubtype(value);
        JsonData item = itemData[group][subtype];
        bool isFloat = item["type"].ToString() == "float";
        float max = 0f;
        float start = isFloat ? float.Parse(item["start"].ToString()) : int.Parse(item["start"].ToString());
        string nameSave = item["nameSave"].ToString();
        bool right = item["right"].ToString() == "true";
        // For decreasing stats max counts down from start, but only start is passed on as the
        // bound; for rising stats max is the sum of steps, and start is added at the call.
        if (right)
            max = start;
        for (int lvl = 0; lvl < item["lvl"].Count; lvl++)
        {
            if (!right)
                max += float.Parse(item["lvl"][lvl]["step"].ToString());
            else
                max -= float.Parse(item["lvl"][lvl]["step"].ToString());
        }
        int level = PlayerSave.GetInt(IntToName(value), false);
        float current = 0f;
        if (nameSave != "PercentItemYes")
        {
            // Rising and falling stats keep their value under nameSave, as float or int according
            // to type.
            current = isFloat ? PlayerSave.GetFloat(nameSave, false) : PlayerSave.GetInt(nameSave, false);
            if (nameSave == "Not")
            {
                // This read, like the later next and price reads, requires the saved level to be
                // below the number of lvl entries.
                float step = float.Parse(item["lvl"][level]["step"].ToString());
                if (item["index"].ToString() != "35")
                {
                    float sum = 0f;
                    for (int lvl = 0; lvl < level; lvl++)
                    {
                        sum += float.Parse(item["lvl"][lvl]["step"].ToString());
                    }
                    current = step + (!right ? start + sum : start - sum) - step;
                }
                else
                {
                    current = level == 0 ? 0f : float.Parse(item["lvl"][level - 1]["step"].ToString());
                }
            }
        }
        else
        {
            current = PlayerSave.GetArrayFloat(nameSave)[0] / 100f;
        }
        // Stored before the scene check, so Finish still targets this feature when the description
        // is not drawn.
        type = value;
        // Features whose objects are absent stop here without updating the description.
        if (!InScene(value))
            return;
        float next = float.Parse(item["lvl"][level]["step"].ToString());
        // Record 35 shows its step at this level minus the previous level's step plus start, or
        // the full step at level 0. With start 1 and steps 5, 8 at level 1, next is 8 - 6 = 2.
        if (item["index"].ToString() == "35")
        {
            next = float.Parse(item["lvl"][level]["step"].ToString()) - (level == 0 ? 0f : float.Parse(item["lvl"][level - 1]["step"].ToString()) + start);
        }
        // Price and card key use the current level, so the card shown is the one the next purchase
        // spends.
        UIMenu.instance.SetDescriptionImprovement(
            LocalizationManager.GetWord("Desc_Features_" + value),
            level,
            !right ? max + start : start,
            LocalizationManager.GetWord("Features_" + value),
            current,
            next,
            int.Parse(item["lvl"][level]["price"].ToString()),
            PlayerSave.GetInt("Card_" + value + "_" + level, false) > 0,
            level >= 10,
            value,
            level,
            right);
    }

    /// <summary>
    /// False only when a feature's targets are missing: drone ids 6-9 need a nonzero DroneInGame
    /// save, and base ids need at least one matching object in ControlGame or a present console.
    /// All other ids return true.
    /// </summary>
    private bool InScene(int value)
    {
        bool inScene = true;
        if (value == 6 || value == 7 || value == 8 || value == 9)
        {
            if (PlayerSave.GetInt("DroneInGame", false) == 0)
                inScene = false;
        }
        if (value == 25 || value == 26 || value == 27)
        {
            if (ControlGame.instance.enemyController.Count == 0)
                inScene = false;
        }
        if (value == 28 || value == 29 || value == 30 || value == 31 || value == 32 || value == 33)
        {
            if (ControlGame.instance.turret.Count == 0)
                inScene = false;
        }
        if (value == 34 || value == 35)
        {
            if (ControlGame.instance.laser.Count == 0)
                inScene = false;
        }
        if (value == 36 || value == 37)
        {
            if (ControlGame.instance.camEnemy.Count == 0)
                inScene = false;
        }
        if (value == 41 || value == 42)
        {
            if (ControlGame.instance.velcro.Count == 0)
                inScene = false;
        }
        if (value == 17 || value == 18 || value == 19)
        {
            if (ControlGame.instance.controlConsole == null)
                inScene = false;
        }
        if (value == 22 || value == 23)
        {
            if (ControlGame.instance.generator.Count == 0)
                inScene = false;
        }
        if (value == 20 && ControlGame.instance.consoleCamera == null)
            inScene = false;
        if (value == 21 && ControlGame.instance.server.Count == 0)
            inScene = false;
        return inScene;
    }

    /// <summary>
    /// Improvement may return early and open the shop, but saving and the delayed redraw run in
    /// either case.
    /// </summary>
    public void Finish()
    {
        Improvement(type);
        PlayerSaveFile.SaveFile();
        SaveLoadMenu.SaveBase();
        StartCoroutine(_Effect());
    }

    /// <summary>
    /// Opens the crypto shop and returns true when the encrypted Crypto balance is below the price;
    /// nothing is deducted here.
    /// </summary>
    private bool CheckShop(int _crypto)
    {
        bool openShop = false;
        if (EncriptValue.GetInt("Crypto") < _crypto)
        {
            Shop.OpenShop(Shop.ShopPanel.Crypto);
            openShop = true;
        }
        return openShop;
    }

    /// <summary>
    /// Buys the next level of feature value if the Crypto balance covers the price at its current
    /// level. The effect depends on nameSave: a stored stat moves by the level's step, Not pushes
    /// the new level into scene objects, and PercentItemYes shifts its yes chance. Afterwards the
    /// saved level rises by one, one card for the old level is spent, the price is deducted and the
    /// full card-level list is sent to the profile.
    /// </summary>
    private void Improvement(int value)
    {
        int level = PlayerSave.GetInt(IntToName(value), false);
        int group = GetType(value, false);
        int subtype = ToSubtype(value);
        JsonData item = itemData[group][subtype];
        bool isFloat = item["type"].ToString() == "float";
        string nameSave = item["nameSave"].ToString();
        bool right = item["right"].ToString() == "true";
        int price = int.Parse(item["lvl"][level]["price"].ToString());
        // Returning here leaves level, cards, balance and stats untouched.
        if (CheckShop(price))
            return;

        if (nameSave != "PercentItemYes")
        {
            if (nameSave != "Not")
            {
                if (isFloat)
                {
                    // right marks stats that improve by going down, so the step is subtracted.
                    if (!right)
                        PlayerSave.SetFloat(nameSave, PlayerSave.GetFloat(nameSave, false) + float.Parse(item["lvl"][level]["step"].ToString()), false);
                    else
                        PlayerSave.SetFloat(nameSave, PlayerSave.GetFloat(nameSave, false) - float.Parse(item["lvl"][level]["step"].ToString()), false);
                }
                else
                {
                    // A zero EnergyGuard is first seeded with start so the step lands on top of
                    // it.
                    if (nameSave == "EnergyGuard" && PlayerSave.GetInt("EnergyGuard", false) == 0)
                        PlayerSave.SetInt("EnergyGuard", int.Parse(item["start"].ToString()), false);
                    if (!right)
                        PlayerSave.SetInt(nameSave, PlayerSave.GetInt(nameSave, false) + int.Parse(item["lvl"][level]["step"].ToString()), false);
                    else
                        PlayerSave.SetInt(nameSave, PlayerSave.GetInt(nameSave, false) - int.Parse(item["lvl"][level]["step"].ToString()), false);
                    // EnergyGuard is then overwritten with start plus the steps of every level up
                    // to and including the one bought, so the earlier addition does not affect the
                    // result. With start 10 and steps 2, 3 bought at level 1, energy is 15, and
                    // that value is also sent to the profile.
                    if (nameSave == "EnergyGuard")
                    {
                        int energy = int.Parse(item["start"].ToString());
                        for (int lvl = 0; lvl < item["lvl"].Count; lvl++)
                        {
                            if (lvl <= level)
                                energy += int.Parse(item["lvl"][lvl]["step"].ToString());
                        }
                        NetworkAsync.Profile.ProfilePlayer.Set("Energy", energy.ToString(), string.Empty);
                        PlayerSave.SetInt("EnergyGuard", energy, false);
                    }
                }
            }
            else
            {
                // Pushes the level the save is about to hold, but only while it stays at 9 or
                // below; the base is saved either way.
                if (PlayerSave.GetInt(IntToName(value), false) + 1 <= 9)
                    SetBaseObject(value, PlayerSave.GetInt(IntToName(value), false) + 1);
                SaveLoadMenu.SaveBase();
            }
        }
        else
        {
            // Stores yes and no as a two-entry list summing to 100; with 40 saved and a step of 5
            // it becomes 45 and 55.
            List<float> chances = new List<float>();
            float yes = PlayerSave.GetArrayFloat(nameSave)[0] + float.Parse(item["lvl"][level]["step"].ToString());
            float no = 100f - yes;
            chances.Add(yes);
            chances.Add(no);
            PlayerSave.SetArrayFloat(nameSave, chances);
        }

        print("Set improvement");
        // The level rises only after the stat change, so the lvl entries read above belong to the
        // level being bought.
        PlayerSave.SetInt(IntToName(value), PlayerSave.GetInt(IntToName(value), false) + 1, false);
        PlayerSave.SetInt("Card_" + value + "_" + level, PlayerSave.GetInt("Card_" + value + "_" + level, false) - 1, false);
        // Deducts the price from the encrypted balance, then refreshes the shop and menu displays.
        EncriptValue.MinusInt("Crypto", price);
        Shop.GetCrypto();
        UIMenu.instance.SetCrypto();
        Analytics.CustomEvent("Improvement type: " + value, new Dictionary<string, object>());

        // Serializes every card type as id,level; so two types at levels 2 and 0 give 0,2;1,0;.
        string levels = string.Empty;
        for (int card = 0; card < DrawningCard.lenghtTypeCard; card++)
        {
            levels = levels + card + "," + PlayerSave.GetInt(IntToName(card), false) + ";";
        }
        NetworkAsync.Profile.ProfilePlayer.SetLevelCard(levels);
    }

    /// <summary>
    /// Writes lvl into the level field of the object family matching feature id value. Ids 17-19
    /// set console fields and 20 sets the camera console; the rest set every server, generator,
    /// enemy, turret, laser, camera or velcro in ControlGame. Most are followed by _Start, while
    /// servers and lasers only get the field set. Ids without a case do nothing.
    /// </summary>
    private void SetBaseObject(int value, int lvl)
    {
        if (value == 17)
        {
            ControlConsole.instance.timeHackDoorLevel = lvl;
            ControlConsole.instance._Start();
        }
        if (value == 18)
        {
            ControlConsole.instance.hackingLevel = lvl;
            ControlConsole.instance._Start();
        }
        if (value == 19)
        {
            ControlConsole.instance.spaceCryptoLevel = lvl;
            ControlConsole.instance._Start();
        }
        if (value == 20)
        {
            ControlGame.instance.consoleCamera.timeHackingLevel = lvl;
            ControlGame.instance.consoleCamera._Start();
        }
        if (value == 21)
        {
            for (int i = 0; i < ControlGame.instance.server.Count; i++)
                ControlGame.instance.server[i].hackingLevel = lvl;
        }
        if (value == 22)
        {
            for (int i = 0; i < ControlGame.instance.generator.Count; i++)
            {
                ControlGame.instance.generator[i].lifeLevel = lvl;
                ControlGame.instance.generator[i]._Start();
            }
        }
        if (value == 23)
        {
            for (int i = 0; i < ControlGame.instance.generator.Count; i++)
            {
                ControlGame.instance.generator[i].radiusLevel = lvl;
                ControlGame.instance.generator[i]._Start();
            }
        }
        if (value == 25)
        {
            for (int i = 0; i < ControlGame.instance.enemyController.Count; i++)
            {
                ControlGame.instance.enemyController[i].lifeLevel = lvl;
                ControlGame.instance.enemyController[i]._Start();
            }
        }
        if (value == 26)
        {
            for (int i = 0; i < ControlGame.instance.enemyController.Count; i++)
            {
                ControlGame.instance.enemyController[i].lenghtViewLevel = lvl;
                ControlGame.instance.enemyController[i]._Start();
            }
        }
        if (value == 27)
        {
            for (int i = 0; i < ControlGame.instance.enemyController.Count; i++)
            {
                ControlGame.instance.enemyController[i].viewAngleLevel = lvl;
                ControlGame.instance.enemyController[i]._Start();
            }
        }
        if (value == 28)
        {
            for (int i = 0; i < ControlGame.instance.turret.Count; i++)
            {
                ControlGame.instance.turret[i].speedRotationLevel = lvl;
                ControlGame.instance.turret[i]._Start();
            }
        }
        if (value == 29)
        {
            for (int i = 0; i < ControlGame.instance.turret.Count; i++)
            {
                ControlGame.instance.turret[i].lenghtViewLevel = lvl;
                ControlGame.instance.turret[i]._Start();
            }
        }
        if (value == 30)
        {
            for (int i = 0; i < ControlGame.instance.turret.Count; i++)
            {
                ControlGame.instance.turret[i].viewAngleLevel = lvl;
                ControlGame.instance.turret[i]._Start();
            }
        }
        if (value == 31)
        {
            for (int i = 0; i < ControlGame.instance.turret.Count; i++)
            {
                ControlGame.instance.turret[i].speedFireLevel = lvl;
                ControlGame.instance.turret[i]._Start();
            }
        }
        if (value == 32)
        {
            for (int i = 0; i < ControlGame.instance.turret.Count; i++)
            {
                ControlGame.instance.turret[i].powerBulletLevel = lvl;
                ControlGame.instance.turret[i]._Start();
            }
        }
        if (value == 33)
        {
            for (int i = 0; i < ControlGame.instance.turret.Count; i++)
            {
                ControlGame.instance.turret[i].inaccuracyLevel = lvl;
                ControlGame.instance.turret[i]._Start();
            }
        }
        if (value == 34)
        {
            for (int i = 0; i < ControlGame.instance.laser.Count; i++)
                ControlGame.instance.laser[i].powerLevel = lvl;
        }
        if (value == 35)
        {
            for (int i = 0; i < ControlGame.instance.laser.Count; i++)
                ControlGame.instance.laser[i].stabilityLvlLevel = lvl;
        }
        if (value == 36)
        {
            for (int i = 0; i < ControlGame.instance.camEnemy.Count; i++)
            {
                ControlGame.instance.camEnemy[i].sizeFieldLevel = lvl;
                ControlGame.instance.camEnemy[i]._Start();
            }
        }
        if (value == 37)
        {
            for (int i = 0; i < ControlGame.instance.camEnemy.Count; i++)
            {
                ControlGame.instance.camEnemy[i].speedRotationLevel = lvl;
                ControlGame.instance.camEnemy[i]._Start();
            }
        }
        if (value == 41)
        {
            for (int i = 0; i < ControlGame.instance.velcro.Count; i++)
            {
                ControlGame.instance.velcro[i].radiusLevel = lvl;
                ControlGame.instance.velcro[i]._Start();
            }
        }
        if (value == 42)
        {
            for (int i = 0; i < ControlGame.instance.velcro.Count; i++)
            {
                ControlGame.instance.velcro[i].powerLevel = lvl;
                ControlGame.instance.velcro[i]._Start();
            }
        }
    }

    /// <summary>
    /// Shows the loading image for 1.5 seconds, then redraws the panel and description and clears
    /// badges, using typePlayer and type as they stand at that moment.
    /// </summary>
    private IEnumerator _Effect()
    {
        UIMenu.instance.ImgLoadImprovement(true);
        yield return new WaitForSeconds(1.5f);
        UIMenu.instance.ImgLoadImprovement(false);
        SetPanel(typePlayer);
        SetFeatures(type);
        CloseSign(type);
    }

    /// <summary>
    /// PlayerSave key holding the level of feature id value; ids outside 0 to 43 give an empty
    /// string.
    /// </summary>
    public string IntToName(int value)
    {
        string str = "";
        if (value == 0)
            str = "PlayerLiveLevel";
        if (value == 1)
            str = "InvisibleTimeLevel";
        if (value == 2)
            str = "FastMoveSpeedLevel";
        if (value == 3)
            str = "RadiusPlayerGrenadeLevel";
        if (value == 4)
            str = "PlayerShieldLevel";
        if (value == 5)
            str = "PlayerDeltaSoundLevel";
        if (value == 6)
            str = "DroneLifeLevel";
        if (value == 7)
            str = "DroneShieldLifeLevel";
        if (value == 8)
            str = "RadiusFireDroneLevel";
        if (value == 9)
            str = "DroneDeltaSoundLevel";
        if (value == 10)
            str = "GrenadeRadius_1Level";
        if (value == 11)
            str = "GrenadeRadius_2Level";
        if (value == 12)
            str = "CombatGrenadePowerLevel";
        if (value == 13)
            str = "GrenadeRadius_3Level";
        if (value == 14)
            str = "GrenadeRadius_4Level";
        if (value == 15)
            str = "TimeHackingLevel";
        if (value == 16)
            str = "PercentItemYesLevel";
        if (value == 17)
            str = "TimeHackingConsoleDoorLevel";
        if (value == 18)
            str = "ComplexityHackConsoleLevel";
        if (value == 19)
            str = "SpaceCryptoConsoleLevel";
        if (value == 20)
            str = "HackingConsoleCameraLevel";
        if (value == 21)
            str = "ServerComplexityLevel";
        if (value == 22)
            str = "GeneratorLifeLevel";
        if (value == 23)
            str = "GeneratorRadiusLevel";
        if (value == 24)
            str = "MaxEnergyLevel";
        if (value == 25)
            str = "LifeEnemyLevel";
        if (value == 26)
            str = "LengthViewEnemyLevel";
        if (value == 27)
            str = "AngleViewEnemyLevel";
        if (value == 28)
            str = "TurretSpeedRotLevel";
        if (value == 29)
            str = "LengthViewTurretLevel";
        if (value == 30)
            str = "AngleViewTurretLevel";
        if (value == 31)
            str = "SpeedFireTurretLevel";
        if (value == 32)
            str = "PowerFireTurretLevel";
        if (value == 33)
            str = "AccuracyTurretLevel";
        if (value == 34)
            str = "PowerLaserLevel";
        if (value == 35)
            str = "StabilityLaserLevel";
        if (value == 36)
            str = "AngleViewCameraLevel";
        if (value == 37)
            str = "SpeedRotationCameraLevel";
        if (value == 38)
            str = "EnergyGuardLevel";
        if (value == 39)
            str = "PowerTB_SoundLevel";
        if (value == 40)
            str = "PowerTB_LaserLevel";
        if (value == 41)
            str = "VelcroRadiusLevel";
        if (value == 42)
            str = "VelcroPowerLevel";
        if (value == 43)
            str = "InfoLevelMaxLevel";

        return str;
    }

    /// <summary>
    /// Marks as new each feature id below length that has a card for its current saved level.
    /// Counters are not reset first, so repeated calls add up until CloseSign.
    /// </summary>
    public void GetImprovemetCard(int length)
    {
        for (int index = 0; index < length; index++)
        {
            if (PlayerSave.GetInt("Card_" + index + "_" + PlayerSave.GetInt(IntToName(index), false), false) > 0)
                SetSign(index);
        }
    }

    /// <summary>
    /// Raises the counter for the feature's category and shows badges on the category button, on
    /// the shared base button for categories 1 and 2, on the group button from GetType and on the
    /// feature's own button. An id with category -1 only gets its own badge.
    /// </summary>
    private void SetSign(int value)
    {
        if (TypeSign(value) == 0)
        {
            signPlayer++;
            UIMenu.instance.buttonPlayerImprovement.transform.Find("ImgNew").gameObject.SetActive(true);
            UIMenu.instance.buttonPlayerImprovement.transform.Find("ImgNew").Find("Text").GetComponent<Text>().text = signPlayer.ToString();
            UIMenu.instance.featuresButtons[GetType(value, false)].transform.Find("ImgNew").gameObject.SetActive(true);
        }
        else if (TypeSign(value) == 1)
        {
            signFurniture++;
            UIMenu.instance.buttonBase.transform.Find("ImgNew").gameObject.SetActive(true);
            UIMenu.instance.buttonFurnitureBase.transform.Find("ImgNew").gameObject.SetActive(true);
            UIMenu.instance.buttonFurnitureBase.transform.Find("ImgNew").Find("Text").GetComponent<Text>().text = signFurniture.ToString();
            UIMenu.instance.featuresButtons[GetType(value, false)].transform.Find("ImgNew").gameObject.SetActive(true);
        }
        else if (TypeSign(value) == 2)
        {
            signGuard++;
            UIMenu.instance.buttonBase.transform.Find("ImgNew").gameObject.SetActive(true);
            UIMenu.instance.buttonGuard.transform.Find("ImgNew").gameObject.SetActive(true);
            UIMenu.instance.buttonGuard.transform.Find("ImgNew").Find("Text").GetComponent<Text>().text = signGuard.ToString();
            UIMenu.instance.featuresButtons[GetType(value, false)].transform.Find("ImgNew").gameObject.SetActive(true);
        }
        UIMenu.instance.featuresSelectPlayer[value].transform.Find("ImgNew").gameObject.SetActive(true);
    }

    /// <summary>
    /// Badge category: ids up to 16, negatives included, and 39, 40 and 43 are 0; 17 to 24 and 38
    /// are 1; 25 to 37, 41 and 42 are 2; any other id is -1.
    /// </summary>
    private int TypeSign(int _value)
    {
        int sign = -1;
        if (_value <= 16)
            sign = 0;
        else if (_value <= 24 || _value == 38)
            sign = 1;
        else if (_value >= 25 && _value <= 37 || (_value == 41 || _value == 42))
            sign = 2;
        else if (_value >= 39 && _value <= 40)
            sign = 0;
        if (_value == 43)
            sign = 0;
        return sign;
    }

    /// <summary>
    /// Zeroes all counters and hides every category and group badge but only the given feature's
    /// own badge, then lets DrawningCard refresh its card signs.
    /// </summary>
    public void CloseSign(int value)
    {
        signPlayer = 0;
        signFurniture = 0;
        signGuard = 0;
        UIMenu.instance.buttonPlayerImprovement.transform.Find("ImgNew").gameObject.SetActive(false);
        for (int index = 0; index < UIMenu.instance.featuresButtons.Length; index++)
        {
            UIMenu.instance.featuresButtons[index].transform.Find("ImgNew").gameObject.SetActive(false);
        }
        UIMenu.instance.buttonBase.transform.Find("ImgNew").gameObject.SetActive(false);
        UIMenu.instance.buttonFurnitureBase.transform.Find("ImgNew").gameObject.SetActive(false);
        UIMenu.instance.buttonGuard.transform.Find("ImgNew").gameObject.SetActive(false);
        UIMenu.instance.featuresSelectPlayer[value].transform.Find("ImgNew").gameObject.SetActive(false);
        DrawningCard.instance.SignCard();
    }

    /// <summary>
    /// Group of feature id value, used as the first itemData index; later tests override earlier
    /// ones, and unlisted ids above 0 give -1. With icon true, ids 17 to 24 and 38 all map to 8,
    /// and 41 and 42 map to 9 instead of 12; every call here passes false.
    /// </summary>
    public int GetType(int value, bool icon = false)
    {
        int group = -1;
        if (value <= 5 || value == 43)
            group = 0;
        if (value > 5 && value <= 9)
            group = 1;
        if (value > 9 && value <= 14)
            group = 2;
        if (value > 14 && value <= 16)
            group = 3;
        if (value == 39 || value == 40)
            group = 2;
        if (value > 24 && value <= 27)
            group = 4;
        if (value > 27 && value <= 33)
            group = 5;
        if (value > 33 && value <= 35)
            group = 6;
        if (value > 35 && value <= 37)
            group = 7;
        if (value == 41 || value == 42)
            group = 12;
        if (value > 16 && value <= 19)
            group = 8;
        if (value == 22 || value == 23)
            group = 9;
        if (value == 24 || value == 38)
            group = 10;
        if (value == 20 || value == 21)
            group = 11;
        if (icon)
        {
            if (value > 16 && value <= 24)
                group = 8;
            if (value == 38)
                group = 8;
            if (value >= 39 && value <= 40)
                group = 2;
            if (value >= 41 && value <= 42)
                group = 9;
        }
        return group;
    }
}
