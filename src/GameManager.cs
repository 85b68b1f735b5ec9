/*
 * Holds game-wide state in a single component that survives scene loads and is reached through
 * Instance, which creates it on first use. It carries the current game mode, stage score
 * thresholds and rewards, multiplayer send and receive buffers, and identity details for both
 * players. Several property setters do more than store a value: setting isSignin to true calls
 * into PlayerInfo, enemyBallType notifies enemyBallChange subscribers, and myLanguage switches
 * XmlLocalization's language. In-app purchase prices and rewards are kept here by product index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{	
	public enum GameModeType
	{
		STAGE,
		OFFLINE,
		MULTI,
		PIN_100
	}

	/// <summary>
	/// Pairs a delay with a kinematic flag; the send and receive arrays below each hold a fixed 10
	/// of these.
	/// </summary>
	public struct PIN_INFO
	{
		public float _delayTime;
		public bool _isKinematic;

 		public PIN_INFO(float delayTime, bool isKinematic) {
			this._delayTime = delayTime;
			this._isKinematic = isKinematic;
		}
	}
	
	public List<UnityEngine.Vector3> _sendVector = new List<UnityEngine.Vector3>();
	public List<UnityEngine.Vector3> _receiveVector = new List<UnityEngine.Vector3>();
	
	public PIN_INFO[] _sendPinInfo = new PIN_INFO[10];
	public PIN_INFO[] _receivePinInfo = new PIN_INFO[10];
	
	public Queue<int> _multiMessage = new Queue<int>();
	
	private static GameManager _instance;
	
	public GameModeType gameMode
	{
		get;
		set;
	}
	public int stageScore1
	{
		get;
		set;
	}
	public int stageScore2
	{
		get;
		set;
	}
	public int stageScore3
	{
		get;
		set;
	}
	public int stageScorePerfect
	{
		get;
		set;
	}
	public int stageReward1
	{
		get;
		set;
	}
	public int stageReward2
	{
		get;
		set;
	}
	public int stageReward3
	{
		get;
		set;
	}
	public int stageRewardPerfect
	{
		get;
		set;
	}
	
	public int bonusRewardChip
	{
		get;
		set;
	}
	
	public RewardType bonusRewardType1
	{
		get;
		set;
	}
	public RewardType bonusRewardType2
	{
		get;
		set;
	}
	public RewardType bonusRewardType3
	{
		get;
		set;
	}
	public RewardType bonusRewardTypePerfect
	{
		get;
		set;
	}
	
	public bool isBonusStage
	{
		get;
		set;
	}
	
	public int continueCount
	{
		get;
		set;
	}
	
	private bool _isSignin;
	public bool isSignin
	{
		get
		{
			return _isSignin;
		}
		// Each assignment of true runs the achievement check and submits all leaderboards again,
		// even if the player was already signed in; assigning false only stores the value.
		set
		{
			_isSignin = value;
			if(_isSignin == true){
				PlayerInfo.Instance.checkAchievements();
				PlayerInfo.Instance.submitAllLeaderboards();
			}
		}
	}
	
	public long bettingPrice
	{
		get;
		set;
	}
	
	public int isWin
	{
		get;
		set;
	}
	
	public bool isComputer
	{
		get;
		set;
	}
	public int startPlayer
	{
		get;
		set;
	}
	
	public delegate void enemyBallEquip(int index);
	/// <summary>
	/// Raised on every assignment to enemyBallType, even when the value is unchanged, with the new
	/// value as its argument.
	/// </summary>
	public event enemyBallEquip enemyBallChange;
	private int _enemyBallType;
	public int enemyBallType
	{
		get{ return _enemyBallType;}
		set{
			_enemyBallType = value;
			if(enemyBallChange != null)
			{
				enemyBallChange(_enemyBallType);
			}
			
		}
	}
	
	public int multiBGInfo
	{
		get;set;
	}
	
	/// <summary>
	/// Builds a new 12-byte array on every read: bytes 0-1 hold the first two UTF-8 bytes of
	/// myNational, or zeros when it is "none"; bytes 2-5 and 6-9 hold the first four BitConverter
	/// bytes of win and totalPlay in machine byte order; byte 10 is equipBall cast to a byte; byte
	/// 11 is random.
	/// </summary>
	public byte[] myMultiInfo{
		get{
			byte[] array = new byte[12];
			
			if(Instance.myNational.Equals("none"))
			{
				array[0] = 0;
				array[1] = 0;
			}else{
				byte[] pb = System.Text.Encoding.UTF8.GetBytes(Instance.myNational);
				// Copying two bytes needs the national code to encode to at least two bytes; a
				// one-byte code makes Array.Copy throw.
				Array.Copy(pb, 0, array, 0, 2);
			}
			
			byte[] win = System.BitConverter.GetBytes(PlayerInfo.Instance.win);
			Array.Copy(win, 0, array, 2, 4);
			
			byte[] rounds = System.BitConverter.GetBytes(PlayerInfo.Instance.totalPlay);
			Array.Copy(rounds, 0, array, 6, 4);
			
			
			array[10] = (byte)PlayerInfo.Instance.equipBall;
			
			// Random.Range with int arguments excludes the upper bound, so the background index is
			// 0 to 4, and two reads can return different values.
			int backIndex = UnityEngine.Random.Range(0, 5);
			
			array[11] = (byte)backIndex;
			
			return array;
		}
	}
	
	
	public bool isSkipRound
	{
		set;get;
	}
	
	public bool isReadyForStart
	{
		set;get;
	}
	
	
	public bool isKorVer
	{
		get{
			return false;
		}
	}
	public bool isRealKorVer
	{
		get{
			// True when the language is Korean or the country is "kr" or still unset at "none", so
			// the default state counts as Korean.
			return myLanguage.Equals("ko")||myNational.Equals("none")||myNational.Equals("kr");
		}
	}
	
	public Queue<byte[]> multiData = new Queue<byte[]>();
	
	private string _versionName;
	public string versionName
	{
		get{ return _versionName;}
	}
	
	private string _myNational = "none";
	
	public string myNational
	{
		get
		{
			// Codes longer than two characters are cut to their first two, so "krx" reads as "kr",
			// while "none" is returned whole.
			if(_myNational.Length > 2 && !_myNational.Equals("none"))
			{
				return _myNational.Substring(0, 2);
			}
			return _myNational;
		}
		set
		{
			_myNational = value;
		}
	}
	
	
	private string _myLanguage = "en";
	public string myLanguage
	{
		get
		{
			return _myLanguage;
		}
		// Null or empty input becomes "en"; any code without a matching branch below also sets the
		// localization language to English, though _myLanguage keeps the code as given.
		set
		{
			_myLanguage = value;
			if(string.IsNullOrEmpty(_myLanguage))
			{
				_myLanguage = "en";
			}
			
			if(_myLanguage.Equals("ko"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.ko;
			}
			else if(_myLanguage.Equals("ja"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.ja;
			}
			else if(_myLanguage.Equals("zhs"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.zhs;
			}
			else if(_myLanguage.Equals("zht"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.zht;
			}
			else if(_myLanguage.Equals("de"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.de;
			}
			else if(_myLanguage.Equals("it"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.it;
			}
			else if(_myLanguage.Equals("es"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.es;
			}
			else if(_myLanguage.Equals("fr"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.fr;
			}
			else if(_myLanguage.Equals("id"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.id;
			}
			else if(_myLanguage.Equals("pt"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.pt;
			}
			else if(_myLanguage.Equals("vi"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.vi;
			}
			else if(_myLanguage.Equals("tr"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.tr;
			}
			else if(_myLanguage.Equals("th"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.th;
			}
			else if(_myLanguage.Equals("ru"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.ru;
			}
			else if(_myLanguage.Equals("hi"))
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.hi;
			}
			else
			{
				XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.en;
			}
		}
	}
	
	private string _enemyNational = "none";
	
	public string enemyNational
	{
		get
		{
			return _enemyNational;
		}
		set
		{
			_enemyNational = value;
		}
	}
	
	
	private string _myName = "ME";
	public string myName
	{
		get
		{
			return _myName;
		}
		// Null or empty names are ignored, so the previous name, initially "ME", stays in place.
		set
		{
			if(!string.IsNullOrEmpty(value))
			{
				_myName = value;
			}
		}
	}
	
	
	private string _enemyName = "Player";
	public string enemyName
	{
		get
		{
			return _enemyName;
		}
		// Like myName, null or empty values leave the current name, initially "Player", unchanged.
		set
		{
			if(!string.IsNullOrEmpty(value))
			{
				_enemyName = value;
			}
		}
	}
	
	public int enemyWin
	{
		get;
		set;
	}
	
	public int enemyTotalPlay
	{
		get;
		set;
	}
	
	
	
	public static GameManager Instance
	{
		get
		{
			// Creates a new persistent GameObject only when no instance is stored, so later scene
			// loads reuse the same component.
			if (_instance == null) 
			{ 
				GameObject go = new GameObject("GameManager");
				_instance = go.AddComponent<GameManager>(); 
				DontDestroyOnLoad(go); 
			}
			return _instance; 
		}
	}
	
	
	
	/// <summary>
	/// Holds one display price for each of the 9 purchasable products, indexed like
	/// rewardInappPurchase.
	/// </summary>
	private string[] _price = new string[9];
	
	public void setInappPrice(string price)
	{
		 // Expects exactly 9 prices joined by '|'; any other count, such as "a|b", sets every
		 // entry to "BUY" instead of keeping a partial list.
		 string[] prices = price.Split('|');
		 if(prices.Length == _price.Length)
		 {
			 _price = prices;
		 }
		 else
		 {
			for(int i=0; i<_price.Length; i++)
			{
				_price[i] = "BUY";
			}
		 }
	}
	
	public string getInappPrice(int index)
	{
		// Entries never set come back as "BUY"; an index outside 0-8 throws.
		if(string.IsNullOrEmpty(_price[index]))
		{
			return "BUY";
		}
		return _price[index];		
	}
	
	public void rewardInappPurchase(int index)
	{
		// Each index adds a fixed bundle to PlayerInfo; indexes other than 0-8 fall through the
		// switch and add nothing.
		switch(index)
		{
		case 0:
			PlayerInfo.Instance.Diamond +=15;
			break;
		case 1:
			PlayerInfo.Instance.Diamond +=26;
			break;
		case 2:
			PlayerInfo.Instance.Diamond +=55;
			break;
		case 3:
			PlayerInfo.Instance.Diamond +=173;
			break;
		case 4:
			PlayerInfo.Instance.Diamond +=300;
			break;
		case 5:
			PlayerInfo.Instance.Diamond +=625;
			break;
		case 6:
			PlayerInfo.Instance.Diamond +=20;
			PlayerInfo.Instance.Gold +=40000;
			
			PlayerInfo.Instance.Item_SizeUp +=2;
			PlayerInfo.Instance.Item_NoGutter +=2;
			PlayerInfo.Instance.Item_BonusPin +=2;
			break;
		case 7:
			PlayerInfo.Instance.Diamond +=100;
			PlayerInfo.Instance.Gold +=200000;
			break;
		case 8:
			
			PlayerInfo.Instance.Item_SizeUp +=10;
			PlayerInfo.Instance.Item_NoGutter +=10;
			PlayerInfo.Instance.Item_BonusPin +=10;
			
			PlayerInfo.Instance.Item_TwinBall +=15;
			PlayerInfo.Instance.Item_GhostBall +=15;
			break;
			
		}
	}
	
	public bool isCheckSpecialPackage
	{
		get;
		set;
	}
	
	public int pingDelayTime
	{
		get
		;
		set
		;
	}
	
	
	public bool isYoutubeButton
	{
		get;
		set;
	}
	
	public bool isCloudSaveAble
	{
		get;
		set;
	}
	
	public bool isNeedTouchRestore
	{
		get;
		set;
	}
	
	public bool isRewardAdReady
	{
		get;
		set;
	}
}
