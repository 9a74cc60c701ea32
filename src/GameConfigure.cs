/*
 * Builds a lazily created singleton that reads two text assets from Resources through Configure
 * and turns their section and array entries into typed collections of game settings. These cover
 * rooms, cannons per room, fish, purchases and gift packs, rewards, huafei tables, login rewards,
 * VIP levels, avatar frames, share counts and notifications. Initialize must run before any
 * collection is read. It loads the main asset, runs the independent loaders against it, then loads
 * a second Configure used only for notifications. Every loader clears its collection first, so
 * calling Initialize again rebuilds the data instead of appending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class GameConfigure  {

	/// <summary>
	/// Created on the first read of Instance and kept for the rest of the run.
	/// </summary>
	private static GameConfigure instance; 
	/// <summary>
	/// Parsed main table; it stays null until Initialize runs, so any loader called before then
	/// throws.
	/// </summary>
	private Configure configure;
	/// <summary>
	/// Separate parsed table that only LoadNotificationData reads.
	/// </summary>
	private Configure notificationConfigure;
	
    /*---------------------------------------------------------------------*/

	//房间信息
	public Dictionary<int, RoomItemInfo> roomInfoDic = new Dictionary<int, RoomItemInfo>();

    //充值信息
	public List<IapInfo> iapInfoList = new List<IapInfo>();
    public List<IapInfo> iapGiftInfoList = new List<IapInfo>();//礼包

    //分享次数
    public List<int> shareNumList = new List<int>();

    //炮信息
	public Dictionary<int, List<CannonInfo>> roomCannonInfoDic = new Dictionary<int, List<CannonInfo>>();

    //鱼的配置
    public Dictionary<FishType, FishBaseInfo> fishBaseInfo = new Dictionary<FishType, FishBaseInfo>();

    //通知配置
    public List<NotificationInfo> notificationInfoList = new List<NotificationInfo>();

    //奖励配置
    public Dictionary<int, RewardData> rewardInfoDic = new Dictionary<int, RewardData>();

	//花费配置（随机）
	public Dictionary<int, HuafeiInfo> huafeiCfgDic = new Dictionary<int, HuafeiInfo>();

    //花费兑换
	public Dictionary<int, ItemExchange> itemExchangeDic = new Dictionary<int, ItemExchange>();

    //登陆奖励
    public Dictionary<int, LoginRewardData> loginRewardDic = new Dictionary<int, LoginRewardData>();

    //VIP配置
    public Dictionary<int, VipBaseData> VipCfgDic = new Dictionary<int, VipBaseData>();

    //头像框配置
    public List<IconLock> icons = new List<IconLock>();
    /*---------------------------------------------------------------------*/
	public static GameConfigure Instance
	{
		get {
			// There is no locking, so two threads that both see null on first access could each
			// create an instance.
			if(instance == null)
			{
				instance = new GameConfigure();
			}
			return instance;
		}
	}

	public void Initialize()
    {
        // A fresh Configure is built on every call, so a second Initialize re-reads the asset
        // rather than reusing the old parse.
        configure = new Configure();

        // If the asset is missing or is not a TextAsset, the as-cast yields null and reading .text
        // throws a NullReferenceException.
        string text = (Resources.Load("Cfg/FishCfg") as TextAsset).text;
        configure.Load(text);
        
        /*-------------------------------------------------------------------------*/
        LoadRoomInfo();
        // None of these loaders reads another's results, so their relative order does not matter;
        // each needs only the configure field set above.
        LoadCannonInfo();
        LoadFishData();
        LoadIapInfo();
        LoadIapGiftInfo();
        LoadRewardData();
        LoadHuafeiCfg();
        LoadHuafeiExchg();
        LoadLoginRewardInfo();
        LoadVipInfo();
        LoadIconInfo();
        LoadShareNumListCfg();
        /*-------------------------------------------------------------------------*/
        notificationConfigure = new Configure();

        string notificationText = (Resources.Load("Cfg/NotificationCfg") as TextAsset).text;
        notificationConfigure.Load(notificationText);

        // This must come after notificationConfigure is loaded, because it reads only from that
        // object.
        LoadNotificationData();
    }

	//房间信息
    void LoadRoomInfo()
    {
        roomInfoDic.Clear();
        
        // Entries are keyed by row position i, not by the parsed index column, so the two match
        // only when the table lists rooms in order from 0.
        for (int i = 0; i < configure.CountArray2("Room", "roomInfo"); i++)
        {
        	RoomItemInfo info = new RoomItemInfo();
            info.index = int.Parse(configure.GetArray2("Room", "roomInfo", i, 0).Trim());
            info.limit = int.Parse(configure.GetArray2("Room", "roomInfo", i, 1).Trim());
            info.name = configure.GetArray2("Room", "roomInfo", i, 2).Trim();
            info.icon = configure.GetArray2("Room", "roomInfo", i, 3).Trim();
            info.icon1 = configure.GetArray2("Room", "roomInfo", i, 4).Trim();
            // Enum.Parse throws ArgumentException if column 5 does not name a FishType member.
            info.m_bossType = (FishType)Enum.Parse(typeof(FishType), configure.GetArray2("Room", "roomInfo", i, 5).Trim());
            roomInfoDic.Add(i, info);
        }
    }

	//充值配置
    void LoadIapInfo()
    {
        iapInfoList.Clear();
        for (int i = 0; i < configure.CountArray2("IAP", "IapItem"); i++)
        {
            IapInfo info = new IapInfo();
            info.index = int.Parse(configure.GetArray2("IAP", "IapItem", i, 0).Trim());
            info.rewardCoin = int.Parse(configure.GetArray2("IAP", "IapItem", i, 1).Trim());
            info.costRMB = float.Parse(configure.GetArray2("IAP", "IapItem", i, 2).Trim());
            info.iconName = configure.GetArray2("IAP", "IapItem", i, 3).Trim();
            info.proudctID = configure.GetArray2("IAP", "IapItem", i, 4).Trim();
            info.proudctUID = configure.GetArray2("IAP", "IapItem", i, 5).Trim();
            info.payType = configure.GetArray2("IAP", "IapItem", i, 6).Trim();
            // saleTag is read only when the row has exactly 8 columns; a 7-column row leaves it
            // null.
            if (configure.CountArray2("IAP", "IapItem", i) == 8)
            {
                info.saleTag = configure.GetArray2("IAP", "IapItem", i, 7).Trim();
            }
            iapInfoList.Add(info);
        }
    }

    void LoadIapGiftInfo()
    {
        iapGiftInfoList.Clear();
        // Gift rows are a flat array with no index or icon column, so those fields keep their
        // defaults.
        for (int i = 0; i < configure.CountArray("IAPGift"); i++)
        {
            IapInfo info = new IapInfo();
            info.rewardCoin = int.Parse(configure.GetArray("IAPGift", i, 0).Trim());
            info.costRMB = float.Parse(configure.GetArray("IAPGift", i, 1).Trim());
            info.proudctID = configure.GetArray("IAPGift", i, 2).Trim();
            info.proudctUID = configure.GetArray("IAPGift", i, 3).Trim();
            info.payType = configure.GetArray("IAPGift", i, 4).Trim();
            iapGiftInfoList.Add(info);
        }
    }

	//大炮信息
    void LoadCannonInfo()
    {
        roomCannonInfoDic.Clear();

        int totalRoomNum = configure.CountArray("Cannon");

        for (int roomIndex = 0; roomIndex < totalRoomNum;  roomIndex++)
        {
            List<CannonInfo> cannonInfoList = new List<CannonInfo>();
            // The sub-key appends the room number to a literal "room0": room 0 becomes "room00",
            // but room 12 becomes "room012". The number of rooms is the number of Cannon entries.
            int levelNum = configure.CountArray2("Cannon", "room0" + roomIndex);
            for (int i = 0; i < levelNum; i++)
            {
                CannonInfo info = new CannonInfo();
                info.score = int.Parse(configure.GetArray2("Cannon", "room0" + roomIndex, i, 0).Trim());    //炮的档位
                info.type = int.Parse(configure.GetArray2("Cannon", "room0" + roomIndex, i, 1).Trim()); //炮特效
                info.fShotTime = float.Parse(configure.GetArray2("Cannon", "room0" + roomIndex, i, 2).Trim()); //炮速
                // The flag is inverted relative to the digit: 0 gives true and any other number
                // gives false. The same holds for bContinuous below.
                info.bRebound = int.Parse(configure.GetArray2("Cannon", "room0" + roomIndex, i, 3).Trim()) == 0; //炮弹是否反弹
                info.bContinuous = int.Parse(configure.GetArray2("Cannon", "room0" + roomIndex, i, 4).Trim()) == 0;//连发
                cannonInfoList.Add(info);
            }
            roomCannonInfoDic.Add(roomIndex, cannonInfoList);
        }
    }

    void LoadRewardData()
    {
        rewardInfoDic.Clear();

        int rewardNum = configure.CountArray("Reward");

        for (int i = 0; i < rewardNum; i++)
        {
            RewardData data = new RewardData();
            // The index is the row position, matching the dictionary key.
            data.index = i;
            data.num = int.Parse(configure.GetArray("Reward", i, 0).Trim()); //奖励数量
            data.fTime = int.Parse(configure.GetArray("Reward", i, 1).Trim()); //次数
            data.icon = configure.GetArray("Reward", i, 2).Trim();
            rewardInfoDic.Add(i, data);
        }
    }


	//鱼的信息
    void LoadFishData()
    {
        fishBaseInfo.Clear();
        int num = configure.CountArray("Fish");
        
        for(int i = 0 ; i < num ;++i)
        {
        	FishBaseInfo fishInfo = new FishBaseInfo();
            // The entry's key, not a column, names the FishType, so each key must be a member name
            // and must appear only once, or Add throws.
            string key = configure.GetKey("Fish", i);
        	FishType type = (FishType)Enum.Parse(typeof(FishType), key);
        	
        	string fishScoreGrade = configure.GetArray("Fish",i,0);
            fishInfo.m_strUIHelpIcon =  configure.GetArray("Fish", i, 1);
            fishInfo.m_EffectType = (FishBaseInfo.EffentType)Enum.Parse(typeof(FishBaseInfo.EffentType), configure.GetArray("Fish", i, 2));
        	
        	// A column such as "10|20|30" becomes three ObscuredInt values 10, 20 and 30. These
        	// fish columns are not trimmed, so stray spaces can make int.Parse fail.
        	string[] strScoreGrade = fishScoreGrade.Split('|');

            ObscuredInt[] scoreGrade = new ObscuredInt[strScoreGrade.Length];
        	for(int k = 0 ; k < scoreGrade.Length ; k++)
        	{
                scoreGrade[k] = int.Parse(strScoreGrade[k]);
        	}
        	
        	fishInfo.m_iScore = scoreGrade;

            // Only the exact string "0" marks a silver coin; any other value, including " 0",
            // gives false.
            fishInfo.m_bSilverCoin = configure.GetArray("Fish", i, 3) == "0";
            fishInfo.m_iCoinNum = int.Parse(configure.GetArray("Fish", i, 4));
            fishInfo.m_strFishName = configure.GetArray("Fish", i, 5);
            fishInfo.m_bShowInHelp = configure.GetArray("Fish", i ,6) == "1";

        	fishBaseInfo.Add( type , fishInfo );
        }
    }


    //通知配置
    void LoadNotificationData()
    {
        notificationInfoList.Clear();
        int num = notificationConfigure.CountArray2("Notification", "LocalInfo");

        for (int i = 0; i < num; ++i)
        {
            NotificationInfo notificationInfo = new NotificationInfo();
            string key = notificationConfigure.GetArray2("Notification", "LocalInfo", i, 0);
            // content holds the UICommon.GetString result for the key in column 0, not the key
            // itself.
            notificationInfo.content = UICommon.GetString(key);
            // Here 1 means true, which is the opposite convention from the cannon flags.
            notificationInfo.bLoop = int.Parse(notificationConfigure.GetArray2("Notification", "LocalInfo", i, 1)) == 1;
            notificationInfoList.Add(notificationInfo);
        }
    }
    
    //花费表加载
	void LoadHuafeiCfg()
    {
	   huafeiCfgDic.Clear();
	   for (int i = 0; i < configure.CountArray2("Room", "huafeiInfo"); i++)
       {
         HuafeiInfo info = new HuafeiInfo();
		 info.m_roomIndex = int.Parse(configure.GetArray2("Room", "huafeiInfo", i, 0).Trim());
		 info.m_iMaxNum = int.Parse(configure.GetArray2("Room", "huafeiInfo", i, 1).Trim());
		 // Each room's triggers live in their own array, named by appending the room index: room 2
		 // reads "huafeiRefeshTrigger2". The type and chance lists are filled in step, so equal
		 // positions belong to the same trigger.
		 int triggerNum = configure.CountArray2("Room", "huafeiRefeshTrigger" + info.m_roomIndex.ToString());
		 for (int j = 0; j < triggerNum; j++)
         {
		    info.m_typeList.Add(int.Parse(configure.GetArray2("Room", "huafeiRefeshTrigger" + info.m_roomIndex.ToString(), j, 0).Trim()));
			info.m_RefeshChance.Add(float.Parse(configure.GetArray2("Room", "huafeiRefeshTrigger" + info.m_roomIndex.ToString(), j, 1).Trim()));
		 }
         // The key is the row position, not m_roomIndex.
         huafeiCfgDic.Add(i, info);
    }
}
	

	//花费兑换
	void LoadHuafeiExchg()
    {
        itemExchangeDic.Clear();
        for (int i = 0; i < configure.CountArray2("Room", "huafeiExchange"); i++)
        {
            ItemExchange info = new ItemExchange();
            info.index = int.Parse(configure.GetArray2("Room", "huafeiExchange", i, 0).Trim());
            info.needNum = int.Parse(configure.GetArray2("Room", "huafeiExchange", i, 1).Trim());
			info.itemTitle = configure.GetArray2("Room", "huafeiExchange", i, 2).Trim();
			info.type = int.Parse(configure.GetArray2("Room", "huafeiExchange", i, 3).Trim());
			info.icon = configure.GetArray2("Room", "huafeiExchange", i, 4).Trim();
            itemExchangeDic.Add(i, info);
        }
    }

    //登录奖励信息
    void LoadLoginRewardInfo()
    {
        loginRewardDic.Clear();
        int num =  configure.CountArray("LoginReward");
        for (int i = 0; i < num; i++)
        {
            LoginRewardData data = new LoginRewardData();
            // Type has only Gold, so any other text in column 0 makes Enum.Parse throw.
            data.m_type = (LoginRewardData.Type)Enum.Parse(typeof(LoginRewardData.Type), configure.GetArray("LoginReward", i, 0));
            data.m_num = int.Parse(configure.GetArray("LoginReward", i, 1));
            data.m_des = configure.GetArray("LoginReward", i, 2);
            loginRewardDic.Add(i, data);
        }
    }

    void LoadVipInfo()
    {
        VipCfgDic.Clear();
        int num = configure.CountArray("VIPInfo");
        for (int i = 0 ; i < num ; ++i)
        {
            VipBaseData vipData = new VipBaseData();
            // The VIP level is the row position, so row 0 is level 0 and rows must be listed in
            // level order.
            vipData.m_lv = i;
            vipData.m_NeedRMB = int.Parse(configure.GetArray("VIPInfo", i, 0));
            vipData.m_effectiveData = int.Parse(configure.GetArray("VIPInfo", i, 1));
            vipData.vipjlIcon = configure.GetArray("VIPInfo", i, 2);
            vipData.paoPrefebName = configure.GetArray("VIPInfo", i, 3);
            vipData.m_extraGoldReward = int.Parse(configure.GetArray("VIPInfo", i, 4));
            vipData.m_loginGoldReward = int.Parse(configure.GetArray("VIPInfo", i, 5));
            vipData.m_SkillReward = configure.GetArray("VIPInfo", i, 6);
            vipData.m_OtherReward = configure.GetArray("VIPInfo", i, 7);
            VipCfgDic.Add(vipData.m_lv, vipData);
        }
    }

    void LoadIconInfo()
    {
        icons.Clear();
        int num = configure.CountArray("Icon");
        for (int i = 0; i < num; ++i)
        {
            IconLock icon = new IconLock();
            icon.index = i;
            icon.m_iconName = configure.GetArray("Icon", i, 0);
            icon.m_VIP = int.Parse(configure.GetArray("Icon", i, 1));
            icons.Add(icon);
        }
    } 

    //分享次数
    void LoadShareNumListCfg()
    {
        shareNumList.Clear();

        for (int i = 0; i < configure.CountArray2("ShareNum", "shareTotleNum"); ++i)
        {
           // Only column 1 is kept; column 0 of each row is skipped.
           shareNumList.Add(int.Parse(configure.GetArray2("ShareNum", "shareTotleNum", i, 1).Trim()));
        }
    }
}



/// <summary>
/// One purchasable item. Main store rows fill every field except tempData, while gift rows leave
/// index and iconName unset.
/// </summary>
public class IapInfo
{
	public ObscuredInt index;
    public ObscuredInt rewardCoin;
    public ObscuredFloat costRMB;
    public string iconName;
	public string proudctID;
	public string proudctUID;
	public string payType;
    public string saleTag;

	public string tempData;
}

/// <summary>
/// Per-fish settings filled by LoadFishData and keyed in GameConfigure by FishType.
/// </summary>
public class FishBaseInfo
{
	/// <summary>
	/// Values are matched by name against column 2 of each fish entry, so renaming one breaks
	/// parsing of existing tables.
	/// </summary>
	public enum EffentType
	{
		none,
		boom,//单点爆炸
		huafei,//风车旋转花费
        boom_yellow,  //范围爆炸（黄色）
        boom_long     //范围爆炸（龙背）
	}

    /// <summary>
    /// Score values split from a pipe-separated column; the array length follows the number of
    /// parts in the table.
    /// </summary>
    public ObscuredInt[] m_iScore;
    public string m_strUIHelpIcon;
    public EffentType m_EffectType;
    public bool m_bSilverCoin;
    public int m_iCoinNum;
    public string m_strFishName;
    public bool m_bShowInHelp;
}

/// <summary>
/// Localized notification text plus a flag taken from column 1 equal to 1.
/// </summary>
public class NotificationInfo
{
    public string content;
    public bool bLoop;
}


/// <summary>
/// One huafei exchange row; index comes from column 0 of the table, while the dictionary key is the
/// row position.
/// </summary>
public class ItemExchange
{
	public int index;
	public int needNum;
	public string itemTitle = string.Empty;
	public int type;
	public string icon;
}

public class LoginRewardData
{
    /// <summary>
    /// With a single member, every login reward row must name Gold.
    /// </summary>
    public enum Type
    {
        Gold,
    }

    public Type m_type;
    public int m_num;
    public string m_des;
}
