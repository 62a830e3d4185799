using UnityEngine;
using BayatGames.SaveGameFree;
using System.Text;
using BayatGames.SaveGameFree.Encoders;
using BayatGames.SaveGameFree.Serializers;
using System.IO;
using System.Collections.Generic;
using Simple_Utility_Template;
using System;
using System.Security.Cryptography;
using System.Linq;
using static GameDefine;

/// <summary>
/// This components helps to tracking progress of players and ads metric data, IAP, watching ads...
/// 
/// And don't contain any logic building.
/// 
/// </summary>
public class LocalStatisticsTracker : Singleton_Template<LocalStatisticsTracker>
{

	#region ENUM

	public enum SaveFormat {
		XML, JSON, Binary
	};

	#endregion

	#region Serializable object

	[Serializable]
	public struct PlayerData {
		public int numberOfPlayTime;
		public DateTime lastPlayTime;
		public bool hasDoneTutorial;
		public int tutorialStep;

		public int dialySpinCount;
		public int dialyFreeCount;

		public bool isVipUser;
		public int vipType;
		public DateTime bougthVipTime;
		public DateTime claimVipTime;

		public string InfoString() {
			string info = $"*****PlayerData ***** \n" +
				$"=>Number of play time: {numberOfPlayTime}\n" +
				$"=> LastPlayTime: {lastPlayTime.ToShortDateString()}\n" +
				$"=> HasDoneTutorial: {hasDoneTutorial}\n" +
				$"=> Tutorial Step: {tutorialStep}\n" +
				$"=> Is VIP User: {isVipUser}\n" +
				$"=> VIP Type: {vipType}\n" +
				$"=> Dialy Spin Count: {dialySpinCount}\n" +
				$"=> Dialy Spin Free: {dialyFreeCount}\n" +
				$"=> Bought VIP Time: {bougthVipTime.ToShortDateString()}\n";
			return info;
		}
	};

	[Serializable]
	public struct IAPTrack {
		public int buySmallCoinTime;
		public int buyLargeCoinTime;

		public bool hasBoughtNoAds;

		public string InfoString() {
			string info = $"*****IAPTrack ***** \n" +
				$"=>Small Coin Bought Time: {buySmallCoinTime}\n"+
				$"=> Large Coint Bought Time: {buyLargeCoinTime}\n"+
				$"=> Has Bought No Ads Pack: {(hasBoughtNoAds ? "True" : "False")}\n" ;
			return info ;
		}
	};

	[Serializable]
	public struct AdsTrack {
		public int AdInterInterval;
		public int AdInterFree;
		public bool AdShowBanner;
		public int AdPriority;
		public DateTime AdInterLastShow;

		public int watchIntersialAdsTime;
		public int watchRewardAdsTime;
		public int finishRewardAdsTime;

		public string InfoString() {
			string info = $"*****AdsTrack ***** \n" +
				$"=>Watch Intersial Time: {watchIntersialAdsTime}\n" +
				$"=>Watch Reward Time: {watchRewardAdsTime}\n" +
				$"=>Finish Reward Time: {finishRewardAdsTime}\n";
			return info;
		}
	};

	[Serializable]
	public class LuckySpinTrack {
		public int numberOfSpinTime;
		public int[] amoutRecieveGift;

		public LuckySpinTrack() {
			numberOfSpinTime = 0;
			// Fixed at 7 entries; InfoString reads exactly indices 0 through 6.
			amoutRecieveGift = new int[7];
		}

		public string InfoString() {
			string info = $"*****LuckySpinTrack ***** \n" +
				$"=>Number of spin time: {numberOfSpinTime}\n" +
				$"=> Reward Count: \n";
			for (int i = 0; i < 7; i++) {
				info += $"...Reward {i}: {amoutRecieveGift[i]}\n";
			}

			return info;
		}
	}

	[Serializable]
	public struct QuestData {
		public int level;
		public int actionCount;

	}

	[Serializable]
	public class DailyQuestData {
		public QuestData[] questStatus;

		public int[] dailyQuestActionList;
		public DateTime currentDate;

		public List<Quest_Action> doneQuest;

		public DailyQuestData() {
			// Quests are indexed by casting Quest_Action to int, so this count must cover every
			// Quest_Action value used with questStatus; InfoString reads the same count.
			int numberOfAction = (int)Quest_Action.COUNT;
			// Starts empty rather than null so Length checks in GetSaveDateOfQuest and InfoString
			// work before any daily quest is set.
			dailyQuestActionList = new int[] { };
			questStatus = new QuestData[numberOfAction];
			doneQuest = new List<Quest_Action>();

			for (int i = 0; i < numberOfAction; i++) {
				QuestData newData;
				newData = new QuestData();
				newData.level = 1;
				newData.actionCount = 0;
				questStatus[i] = newData;
			}
		}
		/// <summary>
		/// Replaces the day's quest list and clears the claimed list, but per-quest levels and
		/// action counts in questStatus carry over.
		/// </summary>
		public void InitNewDailyQuest(int[] quest) {
			dailyQuestActionList = new int[quest.Length];
			doneQuest = new List<Quest_Action>();
			quest.CopyTo(dailyQuestActionList,0);
			currentDate = DateTime.UtcNow;
		}

		public int[] GetDailyQuestList() {
			List<int> retVal = new List<int>();
			int count = dailyQuestActionList.Length;
			for (int i = 0; i < count; i++) {
				retVal.Add(dailyQuestActionList[i]);
			}
			return retVal.ToArray();
		}

		public bool IsQuestHasClaimed(Quest_Action questAction) {
			return doneQuest.Contains(questAction);
		}

		/// <summary>
		/// Returns -1 when no daily list has been set yet, so callers can tell "never initialised"
		/// from a real day: the year times 1000 plus the day of year.
		/// </summary>
		public int GetSaveDateOfQuest() {
			if(dailyQuestActionList.Length == 0) {
				return -1;
			}
			return currentDate.Year * 1000 + currentDate.DayOfYear;
		}

		public void SetLevelUpQuest(Quest_Action quest) {
			// QuestData is a struct, so the array slot is copied out, changed and written back;
			// without the write-back the level-up would be lost.
			QuestData data = questStatus[(int)quest];
			data.level += 1;
			//Reset Action count
			data.actionCount = 0;

			questStatus[(int)quest] = data;

			doneQuest.Add(quest);
		}

		public int GetLevelQuest(Quest_Action quest) {
			return questStatus[(int)quest].level;

		}

		public void UpdateQuestActionCount(Quest_Action quest, int count) {
			QuestData data = questStatus[(int)quest];
			data.actionCount += count;

			questStatus[(int)quest] = data;


		}

		public int GetQuestActionCount(Quest_Action quest) {
			return questStatus[(int)quest].actionCount;
		}

		public string InfoString() {
			string retVal = $"*****DAILY QUEST DATA ***** \n"; ;
			int l_count = dailyQuestActionList.Length;
			if (l_count > 0) {
				retVal += $"=>Today({currentDate.DayOfYear})+ Quest:\n";
				for (int i = 0; i < l_count; i++) {
					retVal += $"--{((Quest_Action)dailyQuestActionList[i])}\n";
				}
			} else {

				retVal += $"=>There is no quest available yet!\n";
			}
			// Debug All values
			int count = (int)Quest_Action.COUNT;
			for (int i = 0; i < count; i++) {
				Quest_Action quest = (Quest_Action)i;

				QuestData data = questStatus[i];
				int lvl = data.level;
				int action = data.actionCount;

				retVal += $"=> {quest.ToString()} lvl.{lvl} action: {action}\n";
			}
			return retVal;
		}
	};

	[Serializable]
	public struct AchievementData {
		public int level;
		public int actionCount;
	}

	[Serializable]
	public class AchivementDataList {
		public AchievementData[] achivementStatus;

		public AchivementDataList() {
			// Achievements are indexed by casting Achievement_Action to int, so this must cover
			// every Achievement_Action value used; InfoString reads the same count.
			int numberOfAction = (int)Achievement_Action.COUNT;
			achivementStatus = new AchievementData[numberOfAction];

			for (int i = 0; i < numberOfAction; i++) {
				AchievementData newData;
				newData = new AchievementData();
				newData.level = 1;
				newData.actionCount = 0;
				achivementStatus[i] = newData;
			}
		}

		public AchievementData GetAchievementData(Achievement_Action action) {
			return achivementStatus[(int)action];
		}

		public void UpdateAchivementActionCount(Achievement_Action action, int count) {
			// Unlike the quest code, this changes the array element in place through its index, so
			// no copy-back is needed.
			achivementStatus[(int)action].actionCount += count;

		}

		public void SetLevelUpAchievement(Achievement_Action action) {
			achivementStatus[(int)action].level += 1;
			achivementStatus[(int)action].actionCount = 0;
		}

		public int GetAchivementLevel(Achievement_Action action) {
			return achivementStatus[(int)action].level;
		}

		public int GetAchivementActionCount(Achievement_Action action) {
			return achivementStatus[(int)action].actionCount;
		}

		public string InfoString() {
			string retVal = $"*****ACHIEVEMENT DATA ***** \n"; ;

			// Debug All values
			int count = (int)Achievement_Action.COUNT;
			for (int i = 0; i < count; i++) {
				Achievement_Action quest = (Achievement_Action)i;

				AchievementData data = achivementStatus[i];
				int lvl = data.level;
				int action = data.actionCount;

				retVal += $"=> {quest.ToString()} lvl.{lvl} action: {action}\n";
			}
			return retVal;
		}
	};


	[Serializable]
	public class TrackingData {

		public PlayerData playerData;
		public LuckySpinTrack luckySpinData;
		public IAPTrack iapData;
		public AdsTrack adsData;
		public DailyQuestData dailyQuestData;

		public AchivementDataList achievementData;

		/// <summary>
		/// PlayerData, IAPTrack and AdsTrack are structs and already exist here; only the fields
		/// that differ from default values are set.
		/// </summary>
		public TrackingData() {
			luckySpinData = new LuckySpinTrack();

			iapData.hasBoughtNoAds = false;

			dailyQuestData = new DailyQuestData();
			achievementData = new AchivementDataList();

			playerData.hasDoneTutorial = false;
			playerData.tutorialStep = 0;
			playerData.isVipUser = false;
			// -1 marks "no VIP type chosen"; claimVipTime starts at DateTime's minimum date.
			playerData.vipType = -1;
			playerData.claimVipTime = new DateTime(1, 1, 1);
		}

		public void PrintData() {
			LogHandler.Log($"----------------------Tracking Data----------------------\n" +
				$"{playerData.InfoString()}\n" +
				$"{adsData.InfoString()}\n" +
				$"{iapData.InfoString()}\n" +
				$"{luckySpinData.InfoString()}\n" +
				$"{dailyQuestData.InfoString()}\n" +
				$"{achievementData.InfoString()}\n"+
				$"---------------------------------------------------------------");
		}

	};

	#endregion


	#region member variables
	/// <summary>
	/// Encode the data?
	/// </summary>
	[Tooltip("Encode the data?")]
	public bool encode;
	/// <summary>
	/// Which serialization format?
	/// </summary>
	[Tooltip("Which serialization format?")]
	public SaveFormat format = SaveFormat.JSON;
	/// <summary>
	/// If you leave it blank this will reset to it's default value.
	/// </summary>
	[Tooltip("If you leave it blank this will reset to it's default value.")]
	public string encodePassword = string.Empty;
	/// <summary>
	/// If you leave it blank this will reset to it's default value.
	/// </summary>
	[Tooltip("If you leave it blank this will reset to it's default value.")]
	public ISaveGameSerializer serializer;
	/// <summary>
	/// If you leave it blank this will reset to it's default value.
	/// </summary>
	[Tooltip("If you leave it blank this will reset to it's default value.")]
	public ISaveGameEncoder encoder;
	/// <summary>
	/// If you leave it blank this will reset to it's default value.
	/// </summary>
	[Tooltip("If you leave it blank this will reset to it's default value.")]
	public Encoding encoding;
	/// <summary>
	/// Where to save? (PersistentDataPath highly recommended).
	/// </summary>
	[Tooltip("Where to save? (PersistentDataPath highly recommended).")]
	public SaveGamePath savePath;
	public bool loadOnStart = true;
	public string identifier = "LocalStatisticsTracker";

	private TrackingData trackingData = null;


	protected virtual void Awake() {
		// reset default properties if no properties set in editor
		if (string.IsNullOrEmpty(encodePassword)) {
			encodePassword = SaveGame.EncodePassword;
		}
		if (serializer == null) {
			serializer = SaveGame.Serializer;
		}
		if (encoder == null) {
			encoder = SaveGame.Encoder;
		}
		if (encoding == null) {
			encoding = SaveGame.DefaultEncoding;
		}
		// This switch runs after the null checks, so the format field always replaces any
		// serializer set in the inspector or taken from SaveGame defaults.
		switch (format) {
			case SaveFormat.Binary:
				serializer = new SaveGameBinarySerializer();
				break;
			case SaveFormat.JSON:
				serializer = new SaveGameJsonSerializer();
				break;
			case SaveFormat.XML:
				serializer = new SaveGameXmlSerializer();
				break;
		}
	}

	public TrackingData Data {
		get { return trackingData; }
	}

	// Use this for initialization
	void Start() {

	}

	private void OnApplicationQuit() {
		if (trackingData != null) {
			Save();
		}
	}

	void OnApplicationPause(bool pauseStatus) {
		// Only the pausing edge saves (pauseStatus true); resuming does not. Before Load runs,
		// trackingData is null and nothing is written.
		if (pauseStatus && trackingData != null) {
			Save();
		}
	}

	#endregion


	#region Player Data Tracking

	// Creates a user ID based on the date and time of the first run plus the unique device ID.
	// Then it runs an MD5 sum to anonymize it and takes its first 8 bytes as a number.
	private ulong GenerateUserId() {
		// The first-run time is appended so a reinstall on the same device yields a different id.
		// Only the first 8 bytes of the 16-byte MD5 hash are read, in the machine's byte order.
		string rawUserId = SystemInfo.deviceUniqueIdentifier
		+ DateTime.Now.ToFileTimeUtc().ToString();

		MD5 md5 = MD5.Create();
		byte[] md5Hash =
		md5.ComputeHash(Encoding.UTF8.GetBytes(rawUserId));

		return BitConverter.ToUInt64(md5Hash, 0);
	}

	#endregion

	#region Save and Load

	/// <summary>
	/// Assumes Load has already run; with trackingData still null, PrintData throws after the save
	/// call.
	/// </summary>
	public void Save() {
		SaveGame.Save<TrackingData>(identifier, trackingData,
		encode, encodePassword, serializer, encoder, encoding,
		savePath);
		trackingData.PrintData();
	}

	public void Load() {
		// A fresh TrackingData is passed as the default, so when nothing is saved yet the
		// constructor's values apply (vipType -1, every quest and achievement at level 1).
		trackingData = SaveGame.Load<TrackingData>(identifier, (new TrackingData()), encode, encodePassword, serializer, encoder, encoding, savePath);
		// Play count is bumped on every load, so a value of 1 means the first run on this device;
		// the user id is generated only then.
		trackingData.playerData.numberOfPlayTime += 1;
		trackingData.playerData.lastPlayTime = DateTime.UtcNow;
		if (trackingData.playerData.numberOfPlayTime == 1) {
			//Create user ID and intial update user info!
			string id = GenerateUserId().ToString();
			DataAPIManager.instance.SaveUserID(id);
			DataAPIManager.instance.SaveName("Anynomous" + id);
		}
		trackingData.PrintData();
	}

	#endregion
}
