/*
 * A collectible in the level that decides what it is on Start with two weighted draws over the
 * "Goods" table. It swaps in a coin drop when a buff is cooling down or a guide is running, and
 * spawns the matching prefab as a child. Each frame while the game runs it measures the distance
 * to the object tagged CURPLAYER. Within 2 units it is collected and applies its effect through
 * AddBuff and shared Global state; otherwise a magnetized player pulls it in. Uncollected, it
 * stays for Global.goodsHoldTime, flashes for Global.goodsFlashTime, then destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// One weighted choice: probabilityValue is its share of the draw, and dataValue is what the draw
/// returns, a table Type value in typeProbabilityList or a table row id in goodsProbabilityList.
/// </summary>
[Serializable]
public class PROBABILITY_DATA
{
    public int probabilityValue;
    public int dataValue;
}

public class Goods : MonoBehaviour
{
    private enum GOODS_STATE
    {
        GOODSS_DEFAULT,
        GOODSS_FLASH,
        GOODSS_HIDE,
    }

    /// <summary>
    /// Member order must match the table row ids, because ResetGoods computes the type as (rowID -
    /// 1) modulo 1000 or 100, so row 130001 maps to GOODST_HEALTH and row 130013 to GOODST_CHEST;
    /// inserting or reordering members changes the effect every row gives.
    /// </summary>
    private enum GOODS_TYPE
    {
        GOODST_HEALTH,
        GOODST_GAME,
        GOODST_SPEED,
        GOODST_ARMOR,
        GOODST_BULLET,
        GOODST_WASTE,
        GOODST_EQUIP,
        GOODST_TIME,
        GOODST_GOLDA,
        GOODST_GOLDB,
        GOODST_GOLDC,
        GOODST_MAGNET,
        GOODST_CHEST,
        GOODST_MAX,
    }

    /// <summary>
    /// Child instance of the chosen row's prefab; the flash state hides and shows it, and
    /// ResetGoods replaces it.
    /// </summary>
    private GameObject goodsModel;
    private float lapsedTime;
    private GOODS_STATE state;
    private GOODS_TYPE goodsType = GOODS_TYPE.GOODST_SPEED;
    /// <summary>
    /// Above 130000 it is a goods row id used directly; above 110000 it is an equipment item id
    /// that turns the drop into the equipment row; zero or less means no override.
    /// </summary>
    private int equipID;
    /// <summary>
    /// When positive, replaces the default bullet count or the random coin amount given on pickup.
    /// </summary>
    private int equipCount;
    private bool equipForever; // 是否永久存在
    public AudioClip goodsEffect;
    /// <summary>
    /// Sum of the weights in typeProbabilityList, the upper bound of the first draw.
    /// </summary>
    private int typeTotalValue = 0;
    public List<PROBABILITY_DATA> typeProbabilityList = new List<PROBABILITY_DATA>();
    /// <summary>
    /// Filled by ResetGoods(true) with every table row of the drawn type and its DropValue weight.
    /// </summary>
    private List<PROBABILITY_DATA> goodsProbabilityList = new List<PROBABILITY_DATA>();
    private string goodsName = string.Empty;
    // Use this for initialization
    void Start()
    {
        ResetGoods(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (!Global.isRun)
        {
            return;
        }
        // The player is looked up by tag every frame; with no player only the lifetime below runs.
        GameObject curPlayer = GameObject.FindGameObjectWithTag("CURPLAYER");
        if (curPlayer)
        {
            if (Vector3.Magnitude(curPlayer.transform.position - transform.position) < 2.0f)
            {
                // Only equipment, waste and chest drops need a free bag slot; other types always
                // pass.
                if (GetEmptyPlace())
                {
                    // Unity defers the destruction to the end of the frame, so AddBuff and the
                    // sound below still run on this object.
                    Destroy(gameObject);
                    AddBuff();
                    if (goodsEffect && Global.isEffect)
                    {
                        NGUITools.PlaySound(goodsEffect);
                    }
                }
                else
                {
                    GameSDK.SendToast("您的背包装不下了，请清理背包！");
                    // Returning here skips the lifetime timer, so an item the player stands on
                    // with a full bag does not count down.
                    return;
                }
            }
            else if (curPlayer.GetComponent<HealthAI>().IsMagnet())
            {
                // The magnet pull moves the item 12 units per second toward the player, and only
                // when the bag could take it; it relies on the player having a HealthAI.
                if (GetEmptyPlace())
                {
                    Vector3 direct = Vector3.Normalize(curPlayer.transform.position - transform.position);
                    transform.position = transform.position + direct * 12.0f * Time.deltaTime;
                }
            }
        }
        // While the game guide runs the timer never advances, so items neither flash nor expire.
        if (Global.gameGuide)
        {
            return;
        }
        lapsedTime += Time.deltaTime;
        switch (state)
        {
            case GOODS_STATE.GOODSS_DEFAULT:
                if (lapsedTime > Global.goodsHoldTime)
                {
                    state = GOODS_STATE.GOODSS_FLASH;
                }
                break;
            case GOODS_STATE.GOODSS_FLASH:
                if (goodsModel)
                {
                    // Toggles visibility every quarter second: lapsedTime 10.1 gives 40, even, so
                    // shown; 10.3 gives 41, hidden.
                    goodsModel.SetActive(((int)(lapsedTime * 4)) % 2 == 0);
                }
                if (lapsedTime > Global.goodsHoldTime + Global.goodsFlashTime)
                {
                    state = GOODS_STATE.GOODSS_HIDE;
                }
                break;
            case GOODS_STATE.GOODSS_HIDE:
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// The first draw picks a table Type value from the inspector weights, and the second picks a
    /// row of that type by its DropValue. Guide and cooldown rules may then replace the row, and
    /// equipID may override it. The row's name and prefab finish the setup.
    /// </summary>
    public void ResetGoods(bool isNew)
    {
        for (int i = 0; i < typeProbabilityList.Count; ++i)
        {
            typeTotalValue += typeProbabilityList[i].probabilityValue;
        }
        // Weighted draw, for example weights 50, 30 and 20 with randomValue 65: the range [0,50)
        // misses, compValue becomes 50, and [50,80) holds 65, so the second entry's dataValue
        // wins. If no range holds the value, as with an empty list or all zero weights,
        // goodsTypeValue stays 0.
        int randomValue = UnityEngine.Random.Range(0, typeTotalValue);
        int compValue = 0;
        int goodsTypeValue = 0;
        for (int i = 0; i < typeProbabilityList.Count; ++i)
        {
            if (compValue <= randomValue && randomValue < compValue + typeProbabilityList[i].probabilityValue)
            {
                goodsTypeValue = typeProbabilityList[i].dataValue;
                break;
            }
            else
            {
                compValue += typeProbabilityList[i].probabilityValue;
            }
        }
        FAccess_Data access_data = null;
        if (FAccess_Loader.Handle().GetAccessData("Goods", ref access_data))
        {
            if (access_data != null)
            {
                int rowID = 0;
                int rowType = 0;
                int dropValue = 0;
                int totalValue = 0;
                int goodsIDValue = 0;
                // Rows are read from id 130001 upward, at most 100, stopping at the first missing
                // id, so the table's rows must be numbered without gaps.
                for (int i = 0; i < 100; ++i)
                {
                    rowID = 0;
                    rowID = 130001 + i;
                    if (!access_data.HasProperty(rowID))
                    {
                        break;
                    }
                    rowType = 0;
                    rowType = access_data.GetAccessPropValue<int>(rowID, "Type");
                    if (rowType == goodsTypeValue)
                    {
                        dropValue = 0;
                        dropValue = access_data.GetAccessPropValue<int>(rowID, "DropValue");
                        PROBABILITY_DATA item = new PROBABILITY_DATA();
                        item.dataValue = rowID;
                        item.probabilityValue = dropValue;
                        goodsProbabilityList.Add(item);
                        totalValue += dropValue;
                    }
                }
                // Same weighted draw over the collected rows; if no row matches, goodsIDValue
                // stays 0.
                randomValue = UnityEngine.Random.Range(0, totalValue);
                compValue = 0;
                for (int i = 0; i < goodsProbabilityList.Count; ++i)
                {
                    if (compValue <= randomValue && randomValue < compValue + goodsProbabilityList[i].probabilityValue)
                    {
                        goodsIDValue = goodsProbabilityList[i].dataValue;
                        break;
                    }
                    else
                    {
                        compValue += goodsProbabilityList[i].probabilityValue;
                    }
                }
                // Row id to type, for example 130003 gives 130002 % 1000 = 2, which is
                // GOODST_SPEED.
                goodsType = (GOODS_TYPE)((goodsIDValue - 1) % 1000);
                // During the buff guide, Type value 1 always yields the speed row 130003, and the
                // cooldown switch below is skipped, so no cooldown starts.
                if (Global.buffGuide)
                {
                    if (goodsTypeValue == 1)
                    {
                        goodsType = GOODS_TYPE.GOODST_SPEED;
                        goodsIDValue = 130003;
                    }
                }
                else
                {
                    // For the speed, armor, time and magnet rows, a Global timer above zero means
                    // that buff is cooling down, so a coin row replaces the drop; otherwise the
                    // drop is kept and the timer is raised by its cooldown. Rows 130002 and 130005
                    // always become coins here.
                    switch (goodsIDValue)
                    {
                        case 130003:
                            if (Global.addSpeedDropLapsedTime > 0)
                            {
                                goodsType = GOODS_TYPE.GOODST_GOLDC;
                                goodsIDValue = 130011;
                            }
                            else
                            {
                                Global.addSpeedDropLapsedTime += Global.addSpeedCooldown;
                            }
                            break;
                        case 130004:
                            if (Global.addArmorDropLapsedTime > 0)
                            {
                                goodsType = GOODS_TYPE.GOODST_GOLDB;
                                goodsIDValue = 130010;
                            }
                            else
                            {
                                Global.addArmorDropLapsedTime += Global.addArmorCooldown;
                            }
                            break;
                        case 130008:
                            if (Global.addStillDropLapsedTime > 0)
                            {
                                goodsType = GOODS_TYPE.GOODST_GOLDC;
                                goodsIDValue = 130011;
                            }
                            else
                            {
                                Global.addStillDropLapsedTime += Global.addStillCooldown;
                            }
                            break;
                        case 130012:
                            if (Global.addMagnetDropLapsedTime > 0)
                            {
                                goodsType = GOODS_TYPE.GOODST_GOLDA;
                                goodsIDValue = 130009;
                            }
                            else
                            {
                                Global.addMagnetDropLapsedTime += Global.addMagnetCooldown;
                            }
                            break;
                        case 130002:
                            goodsType = GOODS_TYPE.GOODST_GOLDA;
                            goodsIDValue = 130009;
                            break;
                        case 130005:
                            goodsType = GOODS_TYPE.GOODST_GOLDC;
                            goodsIDValue = 130011;
                            break;
                    }
                }
                // A goods row id in equipID replaces the drawn row; only 130005 and 130011 reset
                // the type, and any other id keeps the goodsType drawn above.
                if (equipID > 130000)
                {
                    goodsIDValue = equipID;
                    switch (goodsIDValue)
                    {
                        case 130005:
                            goodsType = GOODS_TYPE.GOODST_BULLET;
                            break;
                        case 130011:
                            goodsType = GOODS_TYPE.GOODST_GOLDC;
                            break;
                    }
                }
                else if (equipID > 110000)
                {
                    // Equipment items use the equipment row 130007 for name and model; the actual
                    // item comes from equipID in AddEquip.
                    goodsIDValue = 130007;
                    goodsType = GOODS_TYPE.GOODST_EQUIP;
                }
                goodsName = access_data.GetAccessPropValue<string>(goodsIDValue, "Name");
                string prefab_name = access_data.GetAccessPropValue<string>(goodsIDValue, "PrefabName");
                string prefab_path = "Prefab/Goods/" + prefab_name;
                GameObject goodsPrefabObj = Resources.Load<GameObject>(prefab_path);
                // With no prefab the method returns before touching the model, leaving any earlier
                // model in place while goodsName is already updated.
                if (!goodsPrefabObj)
                {
                    return;
                }
                // Removing the earlier model keeps repeated calls from stacking children.
                if (goodsModel)
                {
                    Destroy(goodsModel);
                }
                goodsModel = Instantiate(goodsPrefabObj, transform.position, transform.localRotation) as GameObject;
                // Parenting makes the model follow the magnet pull and be destroyed together with
                // the item.
                goodsModel.transform.parent = transform;
            }
        }
    }

    /// <summary>
    /// Table-free variant: draws 0 to 39 of 100 give a coin row 130009 to 130011, and the rest give
    /// one of rows 130001 to 130008 with equal chance.
    /// </summary>
    public void ResetGoods()
    {
        int randomValue = UnityEngine.Random.Range(0, 100);
        int goodsIDValue = 130001;
        int rowOffset = 0;
        if (randomValue < 40)
        {
            goodsIDValue = 130009 + UnityEngine.Random.Range(0, 3);
        }
        else
        {
            rowOffset = UnityEngine.Random.Range(0, 8);
            goodsIDValue = rowOffset + 130001;
        }
        // For example 130010 gives 130009 % 100 = 9, GOODST_GOLDB; these ids differ by less than
        // 100, so this matches the modulo 1000 above.
        goodsType = (GOODS_TYPE)((goodsIDValue - 1)%100);
        if (Global.buffGuide)
        {
            if (goodsType == GOODS_TYPE.GOODST_ARMOR || goodsType == GOODS_TYPE.GOODST_TIME)
            {
                goodsType = GOODS_TYPE.GOODST_SPEED;
                goodsIDValue = 130003;
            }
        }
        // Same equipID override as in ResetGoods(bool).
        if (equipID > 130000)
        {
            goodsIDValue = equipID;
            switch (goodsIDValue)
            {
                case 130005:
                    goodsType = GOODS_TYPE.GOODST_BULLET;
                    break;
                case 130011:
                    goodsType = GOODS_TYPE.GOODST_GOLDC;
                    break;
            }
        }
        else if (equipID > 110000)
        {
            goodsIDValue = 130007;
            goodsType = GOODS_TYPE.GOODST_EQUIP;
        }
        // Without the table only the type changes; no name or model is set.
        FAccess_Data access_data = null;
        if (FAccess_Loader.Handle().GetAccessData("Goods", ref access_data))
        {
            if (access_data != null)
            {
                goodsName = access_data.GetAccessPropValue<string>(goodsIDValue, "Name");
                string prefab_name = access_data.GetAccessPropValue<string>(goodsIDValue, "PrefabName");
                string prefab_path = "Prefab/Goods/" + prefab_name;
                GameObject goodsPrefabObj = Resources.Load<GameObject>(prefab_path);
                if (!goodsPrefabObj)
                {
                    return;
                }
                if (goodsModel)
                {
                    Destroy(goodsModel);
                }
                goodsModel = Instantiate(goodsPrefabObj, transform.position, transform.localRotation) as GameObject;
                goodsModel.transform.parent = transform;
            }
        }
    }

    /// <summary>
    /// Applies the picked-up effect by goodsType and then always shows a tip whose text is
    /// goodsName followed by addValue, which holds the amount for bullets and coins and stays empty
    /// for other types.
    /// </summary>
    private void AddBuff()
    {
        GameObject curPlayer = GameObject.FindGameObjectWithTag("CURPLAYER");
        string addValue = string.Empty;
        int randomValue = 0;
        GlobalUI.GAME_TIPS game_tips = GlobalUI.GAME_TIPS.GAMET_DEFAULT;
        switch (goodsType)
        {
            case GOODS_TYPE.GOODST_HEALTH:
                if (curPlayer && curPlayer.GetComponent<HealthAI>())
                {
                    curPlayer.GetComponent<HealthAI>().AddHealth();
                }
                game_tips = GlobalUI.GAME_TIPS.GAMET_RESTORE;
                break;
            case GOODS_TYPE.GOODST_GAME:
                // GOODST_GAME adds one life.
                Global.currentLife += 1;
                game_tips = GlobalUI.GAME_TIPS.GAMET_LIFE;
                break;
            case GOODS_TYPE.GOODST_SPEED:
                if (curPlayer && curPlayer.GetComponent<PlayerMove>())
                {
                    curPlayer.GetComponent<PlayerMove>().AddSpeed(Global.addSpeedValue);
                }
                game_tips = GlobalUI.GAME_TIPS.GAMET_SPEED;
                GlobalUI.self.ShowGuideUI(GuideSets.GUIDE_TYPE.GUIDET_BUFF);
                break;
            case GOODS_TYPE.GOODST_ARMOR:
                if (curPlayer && curPlayer.GetComponent<HealthAI>())
                {
                    curPlayer.GetComponent<HealthAI>().AddArmor();
                }
                game_tips = GlobalUI.GAME_TIPS.GAMET_ARMOR;
                break;
            case GOODS_TYPE.GOODST_BULLET:
                // A positive equipCount sets the number of bullets; otherwise 10 are given.
                if (equipCount > 0)
                {
                    Global.currentBullet += equipCount;
                    addValue = equipCount.ToString();
                }
                else
                {
                    Global.currentBullet += 10;
                    addValue = "10";
                }
                game_tips = GlobalUI.GAME_TIPS.GAMET_BULLET;
                break;
            case GOODS_TYPE.GOODST_WASTE:
                AddWaste();
                game_tips = GlobalUI.GAME_TIPS.GAMET_WASTE;
                break;
            case GOODS_TYPE.GOODST_EQUIP:
                AddEquip();
                game_tips = GlobalUI.GAME_TIPS.GAMET_EQUIP;
                break;
            case GOODS_TYPE.GOODST_TIME:
                FreezeEnemy();
                game_tips = GlobalUI.GAME_TIPS.GAMET_TIME;
                break;
            case GOODS_TYPE.GOODST_GOLDA:
                // Unity's integer Random.Range excludes its maximum, so GOLDA gives 1 or 2, GOLDB
                // 3 or 4, and GOLDC 5 or 6 unless equipCount overrides it.
                randomValue = UnityEngine.Random.Range(1, 3);
                addValue = randomValue.ToString();
                AddGold(randomValue);
                game_tips = GlobalUI.GAME_TIPS.GAMET_GOLD;
                break;
            case GOODS_TYPE.GOODST_GOLDB:
                randomValue = UnityEngine.Random.Range(3, 5);
                addValue = randomValue.ToString();
                AddGold(randomValue);
                game_tips = GlobalUI.GAME_TIPS.GAMET_GOLD;
                break;
            case GOODS_TYPE.GOODST_GOLDC:
                randomValue = UnityEngine.Random.Range(5, 7);
                if (equipCount > 0)
                {
                    randomValue = equipCount;
                }
                addValue = randomValue.ToString();
                AddGold(randomValue);
                game_tips = GlobalUI.GAME_TIPS.GAMET_GOLD;
                break;
            case GOODS_TYPE.GOODST_MAGNET:
                if (curPlayer && curPlayer.GetComponent<HealthAI>())
                {
                    curPlayer.GetComponent<HealthAI>().AddMagnet();
                }
                game_tips = GlobalUI.GAME_TIPS.GAMET_ARMOR;
                break;
            case GOODS_TYPE.GOODST_CHEST:
                AddChest();
                game_tips = GlobalUI.GAME_TIPS.GAMET_EQUIP;
                break;
        }
        GlobalUI.self.AddTipsToGame(game_tips, goodsName + addValue);
    }

    private void AddWaste()
    {
        Global.SAVE_ITEM item = new Global.SAVE_ITEM();
        // A random waste item id from 100001 to 100005 with an enchant level from 0 to 4.
        item.itemID = 100001 + UnityEngine.Random.Range(0, 5);
        item.count = 1;
        item.enchantlvl = UnityEngine.Random.Range(0, 5);
        Global.AddItemToBag(item);
        GlobalUI.self.DepotFlushTips(true);
    }

    private void AddEquip()
    {
        Global.SAVE_ITEM item;
        item = new Global.SAVE_ITEM();
        // The equipment guide always gives item 110014 and opens the guide UI; only this path
        // passes true to AddSingleItemToBag.
        if (Global.equipGuide)
        {
            item.itemID = 110014;
            item.count = 1;
            item.enchantlvl = 1;
            item.isNew = true; // 掉落的都是new
            Global.AddSingleItemToBag(item, true);
            GlobalUI.self.DepotFlushTips(true);
            GlobalUI.self.ShowGuideUI(GuideSets.GUIDE_TYPE.GUIDET_EQUIP);
        }
        else
        {
            // A positive equipID is given as the item; otherwise item 100015 is given, tagged with
            // the current level.
            if (equipID > 0)
            {
                item.itemID = equipID;
                item.count = 1;
                item.enchantlvl = 1;
                item.isNew = true; // 掉落的都是new
                Global.AddSingleItemToBag(item, false);
                GlobalUI.self.DepotFlushTips(true);
            }
            else
            {
                item.itemID = 100015;
                item.count = 1;
                item.enchantlvl = 1;
                item.isNew = true;
                item.dropLevelID = Global.currentSelectLevelID;
                Global.AddSingleItemToBag(item, false);
                GlobalUI.self.DepotFlushTips(true);
            }
        }
    }

    /// <summary>
    /// Freezes only the enemies present now, by calling FreezeSpeed(0) on each that has a MoveAI,
    /// and then restarts the global still timer and sets its flag.
    /// </summary>
    private void FreezeEnemy()
    {
        GameObject[] enemyGroup = GameObject.FindGameObjectsWithTag("ENEMY");
        foreach (GameObject enemy in enemyGroup)
        {
            if (enemy && enemy.GetComponent<MoveAI>())
            {
                enemy.GetComponent<MoveAI>().FreezeSpeed(0);
            }
        }
        Global.stillLapsedTime = 0.0f;
        Global.isStillTime = true;
    }

    /// <summary>
    /// Adds to both the running gold total and the level's gold, then triggers the gold achievement
    /// check on every pickup.
    /// </summary>
    private void AddGold(int nGoldCount)
    {
        Global.currentGold += nGoldCount;
        Global.AddLevelGold(nGoldCount);
        AchievementTips.self.AchievementComplete(AchievementTips.COMPLETE_TYPE.COMPLETET_GOLD);
    }

    private void AddChest()
    {
        Global.SAVE_ITEM item;
        item = new Global.SAVE_ITEM();
        // Chest item 100018, tagged with the level it dropped in.
        item.itemID = 100018;
        item.count = 1;
        item.enchantlvl = 1;
        item.isNew = true; // 掉落的都是new
        item.dropLevelID = Global.currentSelectLevelID;
        Global.AddSingleItemToBag(item, false);
        // 刷新一下背包
        GlobalUI.self.DepotFlushTips(true);
    }

    /// <summary>
    /// Values set here shape the drop only if ResetGoods runs afterwards, and they also decide the
    /// amount and item given on pickup.
    /// </summary>
    public void SetEquipID(int itemID, int itemCount = 0, bool alwaysExist = false)
    {
        equipID = itemID;
        equipCount = itemCount;
        equipForever = alwaysExist;
    }

    private bool GetEmptyPlace()
    {
        if( goodsType == GOODS_TYPE.GOODST_EQUIP || goodsType == GOODS_TYPE.GOODST_WASTE || goodsType == GOODS_TYPE.GOODST_CHEST )
        {
            // For example 29 items with a maximum of 30 leaves room; 30 does not.
            if (Global.currentItemList.Count < Global.bagItemCountMax)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return true;
    }
}
