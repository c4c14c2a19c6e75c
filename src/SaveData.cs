/*
 * Holds one player's saved progress as public fields: settings and guide flags, currency and item
 * counts, level and reward progress, lifetime statistics and timestamps. The Get and Set methods
 * read or assign these fields directly, with no checks or clamping. SetBaseData fills a new save
 * with the starting equipment, sets firstBuy and stamps the creation date.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SaveData
{
    public bool isMusic = true;
    public bool isEffect = true;
    public bool isHighGraphics = true;

    //登录键值
    public bool firstGame = true;
    public bool startLoginReward = true;

    //新手指引标记 开始游戏指引
    public bool gameGuide = true;
    //任务指引
    public bool missionGuide = true;
    //战力提升指引
    public bool levelUpGuide = true;
    //buff界面指引
    public bool buffGuide = true;
    //装备界面指引
    public bool equipGuide = true;
    //兑换界面指引
    public bool exchangeGuide = true;
    //成就界面指引
    public bool achieveGuide = true;
    //宝石界面
    public bool shopGuide = true;
    //强化
    public bool enhanceGuide = true;
    //限时礼包
    public bool limitTimeGuide = true;

    //玩家等级
    public int playerLevel = 1;
    //玩家通关等级
    public int clearLevel = 0;
    //玩家解锁等级
    public int unlockLevel = 1;
    //当前选择
    public int currentSelectLevelID = 150001;

    //最后领取奖励的关卡
    public int receiveIndex = 0;
    public int giftsCount = 0;

    //玩家金
    public int playerGold = 1000;
    //玩家钻
    public int playerDiamond = 200;
    //玩家生命
    public int playerLife = 5;
    //玩家子弹
    public int playerBullet = 0;
    //玩家炸弹
    public int playerBomb = 30;
    //玩家经验
    public int playerExp = 0;
    //玩家装备点数（兑换点数）
    public int playerIdentify = 10;
    //玩家兑换点数
    public int playerFreeIdentify = 0;
    //玩家积分
    public int playerPoints = 0;
    //单次首充
    public bool firstBuy = false;
    //合规消费标识
    public bool legalBuy = false;

    /// <summary>
    /// Lifetime counters start at zero, and no method in this class changes them, so they are only
    /// updated through direct field access.
    /// </summary>
    public int killEnemyTotalCount = 0;
    public int deadTotalCount = 0;
    public int killBossTotalCount = 0;

    public int whiteEnhanceLevel = 0;
    public int greenEnhanceLevel = 0;
    public int blueEnhanceLevel = 0;
    public int purpleEnhanceLevel = 0;
    public int orangeEnhanceLevel = 0;

    public int diamondTotalCount = 0;
    public int whiteEquipCollect = 0;
    public int greenEquipCollect = 0;
    public int blueEquipCollect = 0;
    public int purpleEquipCollect = 0;
    public int orangeEquipCollect = 0;
    public int spendDiamondTotalCount = 0;
    public int enhanceFailCount = 0;

    public int identifyEquipCount = 0;

    //重生
    public int reLifeCastDiamondIndex = 0;


    //游戏关卡数据
    public List<int> levelStarDataList = new List<int>();     //关卡星段   -1：没有挑战  0：未通关  1-3：对应星段

    //级数奖励领取判断
    public List<bool> levelUpReceiveList = new List<bool>();  

    //装备使用列表
    public List<Global.SAVE_ITEM> useEquipDataList = new List<Global.SAVE_ITEM>();

    //道具背包列表
    public List<Global.SAVE_ITEM> bagItemDataList = new List<Global.SAVE_ITEM>();

    /// <summary>
    /// new DateTime() equals DateTime.MinValue, so a save that never ran SetBaseData reports that
    /// value as its creation time.
    /// </summary>
    public DateTime createFileTime = new DateTime();

    //登录领取奖励记录
    public DateTime lastLoginTime = new DateTime();
    public List<bool> loginReceiveList = new List<bool>();
    //登录领取日历奖励记录
    public List<bool> loginSignReceiveList = new List<bool>();
    //在线奖励领取判断
    public DateTime lastOnlineRewardTime = new DateTime();
    public List<bool> onlineReceiveList = new List<bool>();

    public DateTime returnReceiveTime = new DateTime();
    //关卡活动领取判断
    public List<bool> eventReceiveList = new List<bool>();

    //成就奖励领取判断
    public List<bool> achievementReceiveList = new List<bool>();
    //成就任务进度
    public List<int> achievementProgressList = new List<int>();        

    //在线奖励时间
    public float onlineLapsedTime = 0;

    //初始化
    public void SetBaseData()
    {
        // Adds the five starting equipment entries, each with count 1 and enchant level 0. It
        // appends rather than clears, so a second call leaves ten entries in useEquipDataList.
        Global.SAVE_ITEM item;

        // Each entry starts from a new SAVE_ITEM, so values from the previous entry are not
        // reused.
        item = new Global.SAVE_ITEM();
        item.count = 1;
        item.enchantlvl = 0;
        item.itemID = 110001;
        useEquipDataList.Add(item);

        item = new Global.SAVE_ITEM();
        item.count = 1;
        item.enchantlvl = 0;
        item.itemID = 110002;
        useEquipDataList.Add(item);

        item = new Global.SAVE_ITEM();
        item.count = 1;
        item.enchantlvl = 0;
        item.itemID = 110003;
        useEquipDataList.Add(item);

        item = new Global.SAVE_ITEM();
        item.count = 1;
        item.enchantlvl = 0;
        item.itemID = 110004;
        useEquipDataList.Add(item);

        item = new Global.SAVE_ITEM();
        item.count = 1;
        item.enchantlvl = 0;
        item.itemID = 110005;
        useEquipDataList.Add(item);

        firstBuy = true;

        // Date drops the time of day, so the stored value is midnight of the current local day.
        createFileTime = DateTime.Now.Date;
    }

    void Update()
    {

    }

    //装备使用列表
    public List<Global.SAVE_ITEM> GetUseEquipList()
    {
        // Returns the live list, not a copy, so callers that modify it change the saved data
        // directly.
        return useEquipDataList;
    }
    //道具列表
    public List<Global.SAVE_ITEM> GetBagItemList()
    {
        return bagItemDataList;
    }

    //玩家等级
    public int GetLevel()
    {
        return playerLevel;
    }

    //玩家Gold
    public int GetGold()
    {
        return playerGold;
    }

    //玩家钻
    public int GetDiamond()
    {
        return playerDiamond;
    }

    //玩家生命
    public int GetLife()
    {
        return playerLife;
    }

    //玩家子弹
    public int GetBullet()
    {
        return playerBullet;
    }

    //玩家炸弹
    public int GetBomb()
    {
        return playerBomb;
    }

    //玩家经验
    public int GetExp()
    {
        return playerExp;
    }

    //玩家装备点数（兑换点数）
    public int GetIdentify()
    {
        return playerIdentify;
    }

    //玩家免费兑换点数
    public int GetFreeIdentify()
    {
        return playerFreeIdentify;
    }

    //玩家积分
    public int GetPoints()
    {
        return playerPoints;
    }

    //游戏关卡数据
    public List<int> GetLevelStarData()
    {
        return levelStarDataList;
    }

    //在线奖励领取判断
    public List<bool> GetOnlineReceiveList()
    {
        return onlineReceiveList;
    }

    //级数奖励领取判断
    public List<bool> GetLevelUpReceiveList()
    {
        return levelUpReceiveList;
    }

    //活动领取判断
    public List<bool> GetEventReceiveList()
    {
        return eventReceiveList;
    }

    //签到领取判断
    public List<bool> GetLoginSignReceiveList()
    {
        return loginSignReceiveList;
    }

    //登录领取判断
    public List<bool> GetLoginReceiveList()
    {
        return loginReceiveList;
    }

    //成就领取判断
    public List<bool> GetAchievementReceiveList()
    {
        return achievementReceiveList;
    }

    //成就任务进度
    public List<int> GetAchievementProgressList()
    {
        return achievementProgressList;
    }



    //装备使用列表
    public void SetUseEquipList(List<Global.SAVE_ITEM> list)
    {
        // Stores the caller's list reference itself, so later changes the caller makes to that
        // list show up in the save. Passing null leaves the field null for the getter.
        useEquipDataList = list;
    }

    //道具装载列表
    public void SetBagItemList(List<Global.SAVE_ITEM> list)
    {
        bagItemDataList = list;
    }

    //玩家等级
    public void SetLevel(int level)
    {
        // No range check: any int, including zero or a negative value, is stored as given.
        playerLevel = level;
    }

    //玩家Gold
    public void SetGold(int gold)
    {
        // Gold is stored as given; keeping it non-negative is left to the caller.
        playerGold = gold;
    }

    //玩家钻
    public void SetDiamond(int diamond)
    {
        playerDiamond = diamond;
    }

    //玩家生命
    public void SetLife(int life)
    {
        playerLife = life;
    }

    //玩家子弹
    public void SetBullet(int bullet)
    {
        playerBullet = bullet;
    }

    //玩家炸弹
    public void SetBomb(int bomb)
    {
        playerBomb = bomb;
    }

    //玩家经验
    public void SetExp(int exp)
    {
        playerExp = exp;
    }

    //玩家装备点数（兑换点数）
    public void SetIdentify(int identify)
    {
        playerIdentify = identify;
    }

    //玩家兑换点数ID
    public void SetFreeIdentify(int freeIdentify)
    {
        playerFreeIdentify = freeIdentify;
    }

    //玩家积分
    public void SetPoints(int points)
    {
        playerPoints = points;
    }

    //游戏关卡数据
    public void SetLevelStarData(List<int> list)
    {
        // Replaces the whole star list. Entries follow the -1/0/1-3 scheme noted on
        // levelStarDataList only if the caller supplies them that way.
        levelStarDataList = list;
    }

    //在线奖励领取判断
    public void SetOnlineReceiveList(List<bool> list)
    {
        // Like the other list setters, this keeps the passed reference instead of copying it.
        onlineReceiveList = list;
    }

    //级数奖励领取判断
    public void SetLevelUpReceiveList(List<bool> list)
    {
        levelUpReceiveList = list;
    }

    //活动领取判断
    public void SetEventReceiveList(List<bool> list)
    {
        eventReceiveList = list;
    }

    //签到领取判断
    public void SetLoginSignReceiveList(List<bool> list)
    {
        loginSignReceiveList = list;
    }

    //6日登录领取判断
    public void SetLoginReceiveList(List<bool> list)
    {
        loginReceiveList = list;
    }

    //成就领取判断
    public void SetAchievementReceiveList(List<bool> list)
    {
        achievementReceiveList = list;
    }

    //成就任务进度
    public void SetAchievementProgressList(List<int> list)
    {
        // Progress values are stored as given, and their count is not checked against
        // achievementReceiveList.
        achievementProgressList = list;
    }

}
