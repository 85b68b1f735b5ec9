/*
 * Keeps one player-state object alive across scene loads: currency, item counts, owned and
 * equipped balls, stage progress, match statistics, achievement flags and six purchase cooldown
 * times. Most setters update a backing field, set _isDirty when the value changes (currency,
 * items, balls and stage progress also set _isCloud), then call save. save writes the whole state
 * as JSON into player.dat, framed by a length prefix and a byte sum, but only when _isDirty is
 * set. load checks that frame and passes the text to jsonParse. jsonParse writes backing fields
 * directly, so restoring fires no save and no leaderboard call. getJsonSaveData and jsonParse
 * share the key constants and default values, and a save version counter stops an older file from
 * replacing newer state already in memory.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

using LitJson;

public class PlayerInfo : MonoBehaviour {

	#region singleton
	private static PlayerInfo _instance;
	/// <summary>
	/// Created lazily on first access as a new GameObject carrying this component, kept across
	/// scene loads by DontDestroyOnLoad. Nothing in this getter reads player.dat, so stored state
	/// appears only after load is called.
	/// </summary>
	public static PlayerInfo Instance {
		get {
			if( _instance == null ) {
				GameObject go = new GameObject( "PlayerInfo" );
				_instance = go.AddComponent<PlayerInfo>();
				DontDestroyOnLoad( go );
			}
			return _instance;
		}
	}

	/// <summary>
	/// Not written by getJsonSaveData, so this value lasts only for the running session.
	/// </summary>
	public int level { get; set; }
	#endregion

	/// <summary>
	/// Gate for save: while false, save returns without touching the file. Setters raise it on a
	/// real change, and it is cleared once the file has been written.
	/// </summary>
	private bool _isDirty = false;
	/// <summary>
	/// Raised only by currency, item, owned-ball, stage-progress and win/draw/lose changes, and
	/// cleared by saveCloud once cloud saving is allowed.
	/// </summary>
	private bool _isCloud = false;

	//-----------------------------------------------------------------
	// Data
	//-----------------------------------------------------------------

	#region data
	JsonData data = new JsonData();

	// common
	private const string KEY_SAVE_VERSION = "save_version";
	/// <summary>
	/// These strings are stored as keys inside player.dat, and jsonParse falls back to a default
	/// for any key it cannot find. Renaming a key therefore silently resets that value for players
	/// whose files were written under the old name.
	/// </summary>
	private const string KEY_SOUND = "sound";
	
	//
	private const string KEY_ITEM_SIZE_UP = "item_sizeup";
	private const string KEY_ITEM_NOGUTTER = "item_nogutter";
	private const string KEY_ITEM_BONUS_PIN = "item_bonusPin";
	private const string KEY_ITEM_TWIN_BALL = "item_twinball";
	private const string KEY_ITEM_GHOST_BALL = "item_ghostball";
	
	//
	private const string KEY_DIAMOND = "diamond";
	private const string KEY_GOLD = "gold";
	private const string KEY_UUID = "uuid";
	
	//
	private const string KEY_CLEAR_LEVEL = "clear_level";
	private const string KEY_CLEAR_GRADE = "clear_grade";
	private const string KEY_CLEAR_BONUS_LEVEL = "clear_bonus_level";
	private const string KEY_BONUS_REAWRD_LEVEL = "bonus_reward_level";
	private const string KEY_BEST_SCORE = "best_score";
	private const string KEY_FIRST_INGAME = "first_ingame";

	//
	private const string KEY_EQUIP_BALL = "equip_ball";
	private const string KEY_OWNED_BALL = "owned_ball";

	//
	private const string KEY_FIRST_TIME = "first_time";
	private const string KEY_REVIEW_GAME_PLAY_COUNT = "review_game_play_count";
	private const string KEY_REVIEW_VISIBLE_COUNT = "review_visible_count";
	private const string KEY_USER_AGREE = "agree_info";
	private const string KEY_ATTENDANCE_DAY = "attendance_day";
	
	// stat
	private const string KEY_WIN = "win";
	private const string KEY_DRAW = "draw";
	private const string KEY_LOSE = "lose";
	
	//
	private const string KEY_MULTI_TOTAL_SCORE = "multi_total_score";
	private const string KEY_MULTI_BEST_SCORE = "multi_best_score";
	private const string KEY_MULTI_STRIKE = "multi_strike";
	private const string KEY_MULTI_SPARE = "multi_spare";
	private const string KEY_MULTI_PERFECT = "multi_perfect";

	private const string KEY_STAGE_STRIKE = "stage_strike";
	private const string KEY_STAGE_SPARE = "stage_spare";
	private const string KEY_STAGE_PERFECT = "stage_perfect";
	
	// achivement
	private const string KEY_ACHI_STAR_600 = "achi_star_600";
	private const string KEY_ACHI_STAR_900 = "achi_star_900";
	private const string KEY_ACHI_STAR_1200 = "achi_star_1200";
	
	private const string KEY_ACHI_CHIP_100M = "achi_chip_100m";
	private const string KEY_ACHI_CHIP_5B = "achi_chip_5b";
	
	private const string KEY_ACHI_WIN_500 = "achi_win_500";
	private const string KEY_ACHI_LOSE_100 = "achi_lose_100";
	
	private const string KEY_ACHI_STRIKE_1000 = "achi_strike_1000";
	private const string KEY_ACHI_SPARE_1000 = "achi_spare_1000";
	private const string KEY_ACHI_PERFECT_1000 = "achi_perfect_1000";

	// inapp cooldown
	private const string KEY_INAPP_COOLDOWN_3000 = "inapp_cooldown_3000";
	private const string KEY_INAPP_COOLDOWN_5000 = "inapp_cooldown_5000";
	private const string KEY_INAPP_COOLDOWN_10000 = "inapp_cooldown_10000";
	private const string KEY_INAPP_COOLDOWN_30000 = "inapp_cooldown_30000";
	private const string KEY_INAPP_COOLDOWN_50000 = "inapp_cooldown_50000";
	private const string KEY_INAPP_COOLDOWN_100000 = "inapp_cooldown_100000";

	/// <summary>
	/// Raised by one inside getJsonSaveData on every serialization. jsonParse ignores a file whose
	/// version is lower: after three saves this holds 3, so a file carrying 2 is skipped.
	/// </summary>
	private int _saveVersion;
	private int saveVersion {
		get {
			return _saveVersion;
		}
	}

	private bool _isAgreeInfo = false;
	/// <summary>
	/// A one-way latch: assigning false never clears an agreement that was already given. save
	/// still runs, but it writes only when something is dirty.
	/// </summary>
	public bool isAgreeInfo {
		get {
			return _isAgreeInfo;
		}
		set {
			if( value && _isAgreeInfo != value ) {
				_isAgreeInfo = value;
				_isDirty = true;
			}
			save();
		}
	}


	//
	public delegate void refreshDiamond( int diamond );
	public event refreshDiamond diamondDelegate;
	private int _diamond;
	/// <summary>
	/// The value is stored and listeners are told even when it did not change. Only a real change
	/// marks the state dirty and due for the cloud, and listeners run before save.
	/// </summary>
	public int Diamond {
		get {
			return _diamond;
		}
		set {
			if( _diamond != value ) {
				_isDirty = true;
				_isCloud = true;
			}
			_diamond = value;
			if( diamondDelegate != null )
				diamondDelegate( _diamond );
			save();
		}
	}
	
	public delegate void refreshChip( long chip );
	public event refreshChip goldDelegate;
	/// <summary>
	/// The inspector can preset this value. jsonParse also uses 5000 when the file has no gold
	/// entry.
	/// </summary>
	[SerializeField]
	private long _gold = 5000;
	public long Gold {
		get {
			return _gold;
		}
		set {
			if( _gold != value ) {
				_isDirty = true;
				_isCloud = true;
			}
			_gold = value;
			if( goldDelegate != null )
				goldDelegate( _gold );
			save();
		}
	}

	//
	public delegate void changeBallEquip( int ballIndex );
	public event changeBallEquip ballDelegate;
	private int _equipBall;
	/// <summary>
	/// Unlike Diamond and Gold, ballDelegate fires only when the equipped index really changes.
	/// </summary>
	public int equipBall {
		get {
			return _equipBall;
		}
		set {
			if( _equipBall != value ) {
				_isDirty = true;
				_equipBall = value;
				if( ballDelegate != null )
					ballDelegate( _equipBall );
			}
			save();
		}
	}
	/// <summary>
	/// Ten slots. Slot 0 counts as owned however the array is set, and indices outside 0–9 throw
	/// IndexOutOfRangeException in setOwnedBall and in isOwnedBall for any index other than 0.
	/// </summary>
	private bool[] _ownedBall = new bool[10];
	public bool isOwnedBall( int index ) {
		// The index == 0 test short-circuits, so slot 0 is reported owned without reading the
		// array.
		return index == 0 || _ownedBall[index];
	}
	public void setOwnedBall( int index ) {
		if( !_ownedBall[index] ) {
			_isDirty = true;
			_isCloud = true;
			_ownedBall[index] = true;
		}
		save();
	}
	/// <summary>
	/// Builds ten 1/0 flags joined by '|'. With only slots 0 and 3 owned, the result is
	/// "1|0|0|1|0|0|0|0|0|0".
	/// </summary>
	private string getOwnedBallSaveData() {
		string ret = string.Empty;
		for( int i=0; i<_ownedBall.Length; i++ ) {
			if( i == 0 ) {
				ret = string.Format( "{0}", (_ownedBall[i]) ? 1 : 0 );
			} else {
				ret = string.Format( "{0}|{1}", ret, (_ownedBall[i]) ? 1 : 0 );
			}
		}
		return ret;
	}
	/// <summary>
	/// Missing trailing tokens become false and extra tokens are ignored. Splitting an empty string
	/// yields one empty token, so the IsNullOrEmpty test keeps int.Parse from seeing ""; any other
	/// non-numeric token throws FormatException.
	/// </summary>
	private void parseOwnedBallSaveData( string data ) {
		string[] token = data.Split( '|' );
		for( int i=0; i<_ownedBall.Length; i++ ) {
			if( i < token.Length && !string.IsNullOrEmpty( data ) ) {
				_ownedBall[i] = int.Parse( token[i] ) == 1;
			} else {
				_ownedBall[i] = false;
			}
		}

		// Forced after parsing, so slot 0 stays owned even if the file says 0.
		_ownedBall[0] = true;
	}
	
	//
	private string _uuid = string.Empty;
	/// <summary>
	/// The getter returns only the last 12 characters of a longer string, and getJsonSaveData reads
	/// through it, so player.dat stores the shortened form. For example, a 36-character value is
	/// saved as its final 12 characters.
	/// </summary>
	public string UUID {
		get {
			if( _uuid.Length > 12 ) {
				return _uuid.Substring( _uuid.Length - 12 );
			}
			return _uuid;
		}
		set {
			if( !string.Equals( _uuid, value ) ) {
				_isDirty = true;
				_uuid = value;
			}
			save();
		}
	}

	//
	private int _item_sizeUp = 2;
	/// <summary>
	/// The five item counts start at 2, both as field defaults and as jsonParse defaults for a
	/// missing key. No lower bound is applied, so negative counts are stored as given.
	/// </summary>
	public int Item_SizeUp {
		get {
			return _item_sizeUp;
		}
		set {
			if( _item_sizeUp != value ) {
				_isDirty = true;
				_isCloud = true;
			}
			_item_sizeUp = value;
			save();
		}
	}
	
	private int _item_noGutter = 2;
	public int Item_NoGutter {
		get {
			return _item_noGutter;
		}
		set {
			if( _item_noGutter != value ) {
				_isDirty = true;
				_isCloud = true;
			}
			_item_noGutter = value;
			save();
		}
	}
	
	private int _item_bonusPin = 2;
	public int Item_BonusPin {
		get {
			return _item_bonusPin;
		}
		set {
			if( _item_bonusPin != value ) {
				_isDirty = true;
				_isCloud = true;
			}
			_item_bonusPin = value;
			save();
		}
	}
	
	private int _item_twinBall = 2;
	public int Item_TwinBall {
		get {
			return _item_twinBall;
		}
		set {
			if( _item_twinBall != value ) {
				_isDirty = true;
				_isCloud = true;
			}
			_item_twinBall = value;
			save();
		}
	}
	
	private int _item_ghostBall = 2;
	public int Item_GhostBall {
		get {
			return _item_ghostBall;
		}
		set {
			if( _item_ghostBall != value ) {
				_isDirty = true;
				_isCloud = true;
			}
			_item_ghostBall = value;
			save();
		}
	}
	
	//
	private bool _isSound = true;
	/// <summary>
	/// Always marks the state dirty, even when the value is unchanged. SoundManager is muted with
	/// the inverse of the flag, and Game is told only when its instance exists.
	/// </summary>
	public bool IsSound {
		get {
			return _isSound;
		}
		set {
			_isSound = value;
			_isDirty = true;
			SoundManager.SetMute( !_isSound );
			
			if( Game.Instance != null ) {
				Game.Instance.changedSound( _isSound );
			}
			save();
		}
	}

	//
	[SerializeField]
	private int _clearBonusLevel = 0;
	/// <summary>
	/// Only raises: a lower or equal value is ignored, and save still runs. bonusRewardLevel and
	/// clearLevel follow the same rule.
	/// </summary>
	public int clearBonusLevel {
		get {
			return _clearBonusLevel;
		}
		set {
			if( _clearBonusLevel < value ) {
				_isDirty = true;
				_isCloud = true;
				_clearBonusLevel = value;
			}
			save();
		}
	}
	
	[SerializeField]
	private int _bonusRewardLevel = 0;
	public int bonusRewardLevel {
		get {
			return _bonusRewardLevel;
		}
		set {
			if( _bonusRewardLevel < value ) {
				_isDirty = true;
				_isCloud = true;
				_bonusRewardLevel = value;
			}
			save();
		}
	}
	
	[SerializeField]
	private int _clearLevel = 0;
	public int clearLevel {
		get {
			return _clearLevel;
		}
		set {
			// submitAllLeaderboards is reached only when the cleared level actually rises.
			if( _clearLevel < value ) {
				_isDirty = true;
				_isCloud = true;
				_clearLevel = value;

				submitAllLeaderboards();
			}
			save();
		}
	}
	
	//
	private int[] _clearGrade = new int[1000];
	/// <summary>
	/// Stages are 1-based, so stage 1 reads index 0. Stage 0 or less, or any stage above 1000,
	/// returns 0 instead of throwing.
	/// </summary>
	public int getClearGrade( int stage ) {
		stage--;
		if( stage < 0 )
			return 0;
		if( _clearGrade.Length <= stage ) {
			return 0;
		}
		return _clearGrade[stage];
	}
	/// <summary>
	/// Keeps the best grade per stage: a lower grade is ignored, and out-of-range stages return
	/// before save.
	/// </summary>
	public void setClearGrade( int stage, int grade ) {
		stage--;
		if( stage < 0 )
			return;
		if( _clearGrade.Length <= stage ) {
			return;
		}
		if( _clearGrade[stage] < grade ) {
			_isDirty = true;
			_isCloud = true;
			_clearGrade[stage] = grade;
		}
		save();
	}
	/// <summary>
	/// Each stage adds its grade capped at 3, so the total ranges from 0 to 3000. Grades 5, 2 and 0
	/// on the first three stages contribute 3 + 2 + 0 = 5.
	/// </summary>
	public int totalStar {
		get {
			int ret = 0;
			for( int i=0; i<1000; i++ ) {
				int grade = getClearGrade( i + 1 );
				if( grade > 3 ) {
					ret += 3;
				} else {
					ret += grade;
				}
			}
			return ret;
		}
	}
	/// <summary>
	/// Always emits all 1000 grades joined by '|', so untouched stages are saved as 0.
	/// </summary>
	private string getClearGradeSaveData() {
		string ret = null;
		for( int i=0; i<_clearGrade.Length; i++ ) {
			if( i == 0 ) {
				ret = string.Format( "{0}", _clearGrade[i] );
			} else {
				ret = string.Format( "{0}|{1}", ret, _clearGrade[i] );
			}
		}
		return ret;
	}
	/// <summary>
	/// Same rules as parseOwnedBallSaveData: missing tokens reset to 0 and extra tokens are
	/// ignored.
	/// </summary>
	private void parseClearGradeSaveData( string strData ) {
		string[] token = strData.Split( '|' );
		for( int i=0; i<_clearGrade.Length; i++ ) {
			if( i < token.Length && !string.IsNullOrEmpty( strData ) ) {
				_clearGrade[i] = int.Parse( token[i] );
			} else {
				_clearGrade[i] = 0;
			}
		}
	}

	private int[] _bestScore = new int[1000];
	/// <summary>
	/// Stages are 1-based; stage 0 or less returns 0.
	/// </summary>
	public int getBestScore( int stage ) {
		stage--;
		if( stage < 0 )
			return 0;
		return _bestScore[stage];
	}
	/// <summary>
	/// Returns true only when the score beats the stored best, so callers can detect a new record.
	/// Out-of-range stages return false without calling save.
	/// </summary>
	public bool setBestScore( int stage, int score ) {
		bool ret = false;
		stage--;
		if( stage < 0 )
			return false;
		if( stage >= _bestScore.Length ) {
			return ret;
		}
		if( _bestScore[stage] < score ) {
			_isDirty = true;
			_isCloud = true;
			_bestScore[stage] = score;
			ret = true;
		}
		save();
		return ret;
	}
	private string getBestScoreSaveData() {
		string ret = null;
		for( int i=0; i<_bestScore.Length; i++ ) {
			if( i == 0 ) {
				ret = string.Format( "{0}", _bestScore[i] );
			} else {
				ret = string.Format( "{0}|{1}", ret, _bestScore[i] );
			}
		}
		return ret;
	}
	private void parseBestScoreSaveData( string strData ) {
		string[] token = strData.Split( '|' );
		for( int i=0; i<_bestScore.Length; i++ ) {
			if( i < token.Length && !string.IsNullOrEmpty( strData ) ) {
				_bestScore[i] = int.Parse( token[i] );
			} else {
				_bestScore[i] = 0;
			}
		}
	}
	
	//
	public int totalPlay {
		// Derived on every read and never stored, so it always matches the three counters.
		get {
			return win + lose + draw;
		}
	}

	private int _winCount;
	/// <summary>
	/// Only increases. A rise also reaches submitAllLeaderboards and marks the state for the cloud.
	/// </summary>
	public int win {
		get {
			return _winCount;
		}
		set {
			if( _winCount < value ) {
				_isDirty = true;
				_isCloud = true;
				_winCount = value;

				submitAllLeaderboards();
			}
			save();
		}
	}
	
	private int _drawCount;
	public int draw {
		get {
			return _drawCount;
		}
		set {
			if( _drawCount < value ) {
				_isDirty = true;
				_isCloud = true;
				_drawCount = value;
			}
			save();
		}
	}
	
	private int _loseCount;
	public int lose {
		get {
			return _loseCount;
		}
		set {
			if( _loseCount < value ) {
				_isDirty = true;
				_isCloud = true;
				_loseCount = value;
			}
			save();
		}
	}

	//
	private int _multiTotalScore;
	/// <summary>
	/// The multi-play and stage strike/spare/perfect counters set only _isDirty, never _isCloud, so
	/// a change to them alone does not mark cloud saving as due. Each one only increases.
	/// </summary>
	public int multiTotalScore {
		get {
			return _multiTotalScore;
		}
		set {
			if( _multiTotalScore < value ) {
				_isDirty = true;
				_multiTotalScore = value;
			}
			save();
		}
	}

	private int _multiBestScore;
	public int multiBestScore {
		get {
			return _multiBestScore;
		}
		set {
			if( _multiBestScore < value ) {
				_isDirty = true;
				_multiBestScore = value;
			}
			save();
		}
	}
	
	private int _multiStrikeCount;
	public int multiStrikeCount {
		get {
			return _multiStrikeCount;
		}
		set {
			if( _multiStrikeCount < value ) {
				_isDirty = true;
				_multiStrikeCount = value;

				submitAllLeaderboards();
			}
			save();
		}
	}

	private int _multiSpareCount;
	public int multiSpareCount {
		get {
			return _multiSpareCount;
		}
		set {
			if( _multiSpareCount < value ) {
				_isDirty = true;
				_multiSpareCount = value;
				
				submitAllLeaderboards();
			}
			save();
		}
	}

	private int _multiPerfectCount;
	public int multiPerfectCount {
		get {
			return _multiPerfectCount;
		}
		set {
			if( _multiPerfectCount < value ) {
				_isDirty = true;
				_multiPerfectCount = value;
			}
			save();
		}
	}
	
	private int _stageStrikeCount;
	public int stageStrikeCount {
		get {
			return _stageStrikeCount;
		}
		set {
			if( _stageStrikeCount < value ) {
				_isDirty = true;
				_stageStrikeCount = value;

				submitAllLeaderboards();
			}
			save();
		}
	}
	
	private int _stageSpareCount;
	public int stageSpareCount {
		get {
			return _stageSpareCount;
		}
		set {
			if( _stageSpareCount < value ) {
				_isDirty = true;
				_stageSpareCount = value;
				
				submitAllLeaderboards();
			}
			save();
		}
	}

	private int _stagePerfectCount;
	public int stagePerfectCount {
		get {
			return _stagePerfectCount;
		}
		set {
			if( _stagePerfectCount < value ) {
				_isDirty = true;
				_stagePerfectCount = value;
			}
			save();
		}
	}
	
	// achivement
	private bool _achi_star_600;
	/// <summary>
	/// Achievement flags are private one-way latches: only a switch from false to true changes
	/// them, and assigning false is ignored.
	/// </summary>
	private bool achi_star_600 {
		get {
			return _achi_star_600;
		}
		set {
			if( value && value != _achi_star_600 ) {
				_isDirty = true;
				_achi_star_600 = value;
			}
			save();
		}
	}
	
	private bool _achi_star_900;
	private bool achi_star_900 {
		get {
			return _achi_star_900;
		}
		set {
			if( value && value != _achi_star_900 ) {
				_isDirty = true;
				_achi_star_900 = value;
			}
			save();
		}
	}
	
	private bool _achi_star_1200;
	private bool achi_star_1200 {
		get {
			return _achi_star_1200;
		}
		set {
			if( value && value != _achi_star_1200 ) {
				_isDirty = true;
				_achi_star_1200 = value;
			}
			save();
		}
	}
	
	//
	private bool _achi_chip_100m;
	private bool achi_chip_100m {
		get {
			return _achi_chip_100m;
		}
		set {
			if( value && value != _achi_chip_100m ) {
				_isDirty = true;
				_achi_chip_100m = value;
			}
			save();
		}
	}
	
	private bool _achi_chip_5b;
	private bool achi_chip_5b {
		get {
			return _achi_chip_5b;
		}
		set {
			if( value && value != _achi_chip_5b ) {
				_isDirty = true;
				_achi_chip_5b = value;
			}
			save();
		}
	}

	//
	private bool _achi_win_500;
	private bool achi_win_500 {
		get {
			return _achi_win_500;
		}
		set {
			if( value && value != _achi_win_500 ) {
				_isDirty = true;
				_achi_win_500 = value;
			}
			save();
		}
	}
	
	private bool _achi_lose_100;
	private bool achi_lose_100 {
		get {
			return _achi_lose_100;
		}
		set {
			if( value && value != _achi_lose_100 ) {
				_isDirty = true;
				_achi_lose_100 = value;
			}
			save();
		}
	}

	//
	private bool _achi_strike_1000;
	private bool achi_strike_1000 {
		get {
			return _achi_strike_1000;
		}
		set {
			if( value && value != _achi_strike_1000 ) {
				_isDirty = true;
				_achi_strike_1000 = value;
			}
			save();
		}
	}
	
	private bool _achi_spare_1000;
	private bool achi_spare_1000 {
		get {
			return _achi_spare_1000;
		}
		set {
			if( value && value != _achi_spare_1000 ) {
				_isDirty = true;
				_achi_spare_1000 = value;
			}
			save();
		}
	}
	
	private bool _achi_perfect_1000;
	private bool achi_perfect_1000 {
		get {
			return _achi_perfect_1000;
		}
		set {
			if( value && value != _achi_perfect_1000 ) {
				_isDirty = true;
				_achi_perfect_1000 = value;
			}
			save();
		}
	}
	
	private bool _isFirstIngame = true;
	/// <summary>
	/// Reading has a side effect. The first read returns true, clears the flag and saves it, and
	/// every later read returns false, including after a restart once the file holds false.
	/// </summary>
	public bool isFirstIngame {
		get {
			if( _isFirstIngame ) {
				_isDirty = true;
				_isFirstIngame = false;
				save();
				
				return true;
			}
			return false;
		}
	}
	
	private bool _isFirstTime = true;
	/// <summary>
	/// A one-way latch: only a change to false is kept, and assigning true afterwards has no
	/// effect.
	/// </summary>
	public bool isFirstTime {
		get {
			return _isFirstTime;
		}
		set {
			if( !value && _isFirstTime != value ) {
				_isDirty = true;
				_isFirstTime = value;
			}
			save();
		}
	}

	/// <summary>
	/// The field is public, so writing it directly skips both the dirty flag and save; only the
	/// property persists a change.
	/// </summary>
	public int _reviewGamePlayCount = 0;
	public int reviewGamePlayCount {
		get {
			return _reviewGamePlayCount;
		}
		set {
			if( _reviewGamePlayCount < value ) {
				_isDirty = true;
				_reviewGamePlayCount = value;
			}
			save();
		}
	}
	
	public int _reviewVisibleCount = 2;
	/// <summary>
	/// Only decreases, and negatives clamp to 0. Starting from 2, assigning -1 stores 0, while
	/// assigning 5 is ignored.
	/// </summary>
	public int reviewVisibleCount {
		get {
			return _reviewVisibleCount;
		}
		set {
			if( value < 0 )
				value = 0;
			if( _reviewVisibleCount > value ) {
				_isDirty = true;
				_reviewVisibleCount = value;
			}
			save();
		}
	}

	private int _attendanceDay = 0;
	/// <summary>
	/// Only increases; a smaller or equal day is ignored.
	/// </summary>
	public int attendanceDay {
		get {
			return _attendanceDay;
		}
		set {
			if( value > _attendanceDay ) {
				_isDirty = true;
				_attendanceDay = value;
			}
			save();
		}
	}

	//
	private DateTime[] _inappCooldown = new DateTime[6];
	/// <summary>
	/// Indices 0–5 map in order onto the six cooldown keys used in getJsonSaveData. Every call
	/// marks the state dirty, with no check for an unchanged time.
	/// </summary>
	public void setInappCooldown( int index, DateTime time ) {
		_inappCooldown[index] = time;
		_isDirty = true;
		save();
	}
	public DateTime getInappCooldown( int index ) {
		return _inappCooldown[index];
	}
	#endregion
	
	//-----------------------------------------------------------------
	// function
	//-----------------------------------------------------------------
	
	#region functions

	
	//-----------------------------------------------------------------
	// achievement & leaderboard check
	//-----------------------------------------------------------------
	public void checkAchievements() {
		// Each condition pairs a threshold with its latch flag, so a flag that is already true is
		// passed over.
		int star = totalStar;
		if( star >= 600 && !achi_star_600 ) {
		}
		
		if( star >= 900 && !achi_star_900 ) {
		}
		
		if( star >= 1200 && !achi_star_1200 ) {
		}
		
		if( Gold >= 100000000 && !achi_chip_100m ) {
		}
		
		// Gold is long and the literal 5000000000 is typed as long by C#, so the comparison does
		// not overflow.
		if( Gold >= 5000000000 && !achi_chip_5b ) {
		}
		
		if( win >= 500 && !achi_win_500 ) {
		}
		
		if( lose >= 100 && !achi_lose_100 ) {
		}
		
		// Strike, spare and perfect totals add the multi-play and stage counters together with int
		// arithmetic.
		int strike = multiStrikeCount + stageStrikeCount;
		if( strike >= 1000 && !achi_strike_1000 ) {
		}
		
		int spare = multiSpareCount + stageSpareCount;
		if( spare >= 1000 && !achi_spare_1000 ) {
		}
		
		int perfect = multiPerfectCount + stagePerfectCount;
		if( perfect >= 1000 && !achi_perfect_1000 ) {
		}
	}

	/// <summary>
	/// Called from the setters of clearLevel, win, multiStrikeCount, multiSpareCount,
	/// stageStrikeCount and stageSpareCount, only when their value rises.
	/// </summary>
	public void submitAllLeaderboards() {
	}
	//-----------------------------------------------------------------
	// save & load
	//-----------------------------------------------------------------
	// save
	public void save() {
		// Skipping clean states keeps repeated setter calls from rewriting the file and from
		// raising the save version.
		if( !_isDirty )
			return;
		
		string jsonData = getJsonSaveData();
		string path = Application.persistentDataPath + "/" + "player.dat";

		byte[] data = Encoding.UTF8.GetBytes( jsonData );
		// FileMode.Create replaces any earlier file. The layout is a 4-byte little-endian length,
		// the UTF-8 JSON bytes, then an 8-byte sum; for "{}" that is length 2, bytes 123 and 125,
		// sum 248, for 14 bytes in all.
		FileStream stream = new FileStream( path, FileMode.Create );
		BinaryWriter bw = new BinaryWriter( stream );

		int length = data.Length;
		bw.Write( length );
		bw.Write( data );

		// A plain sum of unsigned byte values. It catches truncation and most single-byte changes,
		// but swapped bytes leave it unchanged.
		long dataSum = 0;
		for( long i=0; i<data.Length; i++ ) {
			dataSum += data[i];
		}
		bw.Write( dataSum );
		
		// Closing the writer flushes its buffered bytes to the stream before the stream itself is
		// closed.
		bw.Close();
		stream.Close();
		// Cleared only after the file is fully written.
		_isDirty = false;

		// Passes the JSON already built, because calling getJsonSaveData again would raise the
		// save version a second time.
		saveCloud( jsonData );
	}

	/// <summary>
	/// Sets both conditions saveCloud checks, so it proceeds even when nothing has changed since
	/// the last save.
	/// </summary>
	public void saveCloudForce() {
		_isCloud = true;
		GameManager.Instance.isCloudSaveAble = true;
		
		saveCloud();
	}

	public void saveCloud( string jsonData = null ) {
		// _isCloud is cleared here, and JSON is built only when none was passed in, since building
		// it raises the save version.
		if( _isCloud && GameManager.Instance.isCloudSaveAble ) {
			_isCloud = false;
			
			if( string.IsNullOrEmpty( jsonData ) ) {
				jsonData = getJsonSaveData();
			}
		}
	}

	// load
	public void load() {
		// Without a file, the in-memory defaults stay as they are.
		string path = Application.persistentDataPath + "/" + "player.dat";
		if( !File.Exists( path ) )
			return;

		FileStream stream = new FileStream( path, FileMode.Open );
		BinaryReader br = new BinaryReader( stream );

		// Files shorter than 4 bytes give a length of 0. ReadBytes returns fewer bytes than asked
		// when the file ends early, which then shows up as a sum mismatch.
		int length = stream.Length >= 4 ? br.ReadInt32() : 0;

		byte[] data = br.ReadBytes( length );
		// A file cut short before its sum reads -1, so it fails the check below.
		long dataSum = stream.Length - stream.Position >= 8 ? br.ReadInt64() : -1;

		long readSum = 0;
		for( long i=0; i<data.Length; i++ ) {
			readSum += data[i];
		}

		// On mismatch, in-memory state is left untouched and nothing is parsed.
		if( !dataSum.Equals( readSum ) ) {
			br.Close();
			stream.Close();
			return;
		}

		jsonParse( Encoding.UTF8.GetString( data ) );
		
		br.Close();
		stream.Close();
	}

	public string getJsonSaveData() {
		// The version is raised before it is stored, so each written file carries a number one
		// above the previous one.
		data[KEY_SAVE_VERSION] = ++_saveVersion;
		data[KEY_USER_AGREE] = isAgreeInfo;
		data[KEY_SOUND] = IsSound;
		
		data[KEY_DIAMOND] = Diamond;
		data[KEY_GOLD] = Gold;

		data[KEY_EQUIP_BALL] = equipBall;
		data[KEY_OWNED_BALL] = getOwnedBallSaveData();
		
		// Read through the getter, so only the last 12 characters are stored.
		data[KEY_UUID] = UUID;

		data[KEY_FIRST_TIME] = isFirstTime;
		data[KEY_REVIEW_GAME_PLAY_COUNT] = reviewGamePlayCount;
		data[KEY_REVIEW_VISIBLE_COUNT] = reviewVisibleCount;
		data[KEY_ATTENDANCE_DAY] = attendanceDay;
		
		//
		data[KEY_ITEM_SIZE_UP] = Item_SizeUp;
		data[KEY_ITEM_BONUS_PIN] = Item_BonusPin;
		data[KEY_ITEM_NOGUTTER] = Item_NoGutter;
		data[KEY_ITEM_TWIN_BALL] = Item_TwinBall;
		data[KEY_ITEM_GHOST_BALL] = Item_GhostBall;
		
		data[KEY_CLEAR_LEVEL] = clearLevel;
		data[KEY_CLEAR_BONUS_LEVEL] = clearBonusLevel;
		data[KEY_BONUS_REAWRD_LEVEL] = bonusRewardLevel;
		data[KEY_CLEAR_GRADE] = getClearGradeSaveData();
		data[KEY_BEST_SCORE] = getBestScoreSaveData();
		
		// stat
		data[KEY_WIN] = win;
		data[KEY_DRAW] = draw;
		data[KEY_LOSE] = lose;
		
		data[KEY_MULTI_TOTAL_SCORE] = multiTotalScore;
		data[KEY_MULTI_BEST_SCORE] = multiBestScore;
		data[KEY_MULTI_STRIKE] = multiStrikeCount;
		data[KEY_MULTI_SPARE] = multiSpareCount;
		data[KEY_MULTI_PERFECT] = multiPerfectCount;
		
		data[KEY_STAGE_STRIKE] = stageStrikeCount;
		data[KEY_STAGE_SPARE] = stageSpareCount;
		data[KEY_STAGE_PERFECT] = stagePerfectCount;
		
		// achievement
		data[KEY_ACHI_STAR_600] = achi_star_600;
		data[KEY_ACHI_STAR_900] = achi_star_900;
		data[KEY_ACHI_STAR_1200] = achi_star_1200;
		
		data[KEY_ACHI_CHIP_100M] = achi_chip_100m;
		data[KEY_ACHI_CHIP_5B] = achi_chip_5b;
		
		data[KEY_ACHI_WIN_500] = achi_win_500;
		data[KEY_ACHI_LOSE_100] = achi_lose_100;
		
		data[KEY_ACHI_STRIKE_1000] = achi_strike_1000;
		data[KEY_ACHI_SPARE_1000] = achi_spare_1000;
		data[KEY_ACHI_PERFECT_1000] = achi_perfect_1000;
		
		// Reads the field rather than isFirstIngame, whose getter would clear the flag and call
		// save in the middle of serialization.
		data[KEY_FIRST_INGAME] = _isFirstIngame;

		// 
		data[KEY_INAPP_COOLDOWN_3000] = _inappCooldown[0].ToString();
		data[KEY_INAPP_COOLDOWN_5000] = _inappCooldown[1].ToString();
		data[KEY_INAPP_COOLDOWN_10000] = _inappCooldown[2].ToString();
		data[KEY_INAPP_COOLDOWN_30000] = _inappCooldown[3].ToString();
		data[KEY_INAPP_COOLDOWN_50000] = _inappCooldown[4].ToString();
		data[KEY_INAPP_COOLDOWN_100000] = _inappCooldown[5].ToString();
		
		// The JsonData field is reused across calls; every key is overwritten on each call before
		// the whole object is turned into JSON.
		return this.data.ToJson(); // same to return data.toJson();
	}

	// json data
	public void jsonParse( string json ) {
		// Null or empty text leaves every field unchanged.
		if( string.IsNullOrEmpty( json ) )
			return;

		// This local shadows the field used for saving, so parsing never alters the object that
		// getJsonSaveData fills.
		JsonData data = JsonMapper.ToObject( json );
		
		// An equal version is accepted. With 3 in memory, a file holding 3 loads and one holding 2
		// is ignored; a fresh instance starts at 0, so its first load accepts any file.
		int version = !data.Keys.Contains(KEY_SAVE_VERSION) ? 0 : (int)data[KEY_SAVE_VERSION];
		if( version < saveVersion )
			return;
		else
			_saveVersion = version;
	
		_isAgreeInfo = !data.Keys.Contains(KEY_USER_AGREE) ? false : (bool)data[KEY_USER_AGREE];
		_isSound = !data.Keys.Contains(KEY_SOUND) ? true : (bool)data[KEY_SOUND];
		// Muting is applied here because the field is set directly, bypassing the IsSound setter.
		SoundManager.SetMute( !_isSound );
		
		_diamond = !data.Keys.Contains(KEY_DIAMOND) ? 0 : (int)data[KEY_DIAMOND];
		// Gold can be stored as int or long, so IsLong picks the matching cast. A stored 5000
		// reads as int and widens to long, while 6000000000 reads as long.
		_gold = !data.Keys.Contains(KEY_GOLD) ? 5000 : ( (data[KEY_GOLD].IsLong) ? (long)data[KEY_GOLD] : (int)data[KEY_GOLD] );

		_equipBall = !data.Keys.Contains(KEY_EQUIP_BALL) ? 0 : (int)data[KEY_EQUIP_BALL];
		parseOwnedBallSaveData( !data.Keys.Contains(KEY_OWNED_BALL) ? string.Empty : (string)data[KEY_OWNED_BALL] );
		
		// Diamond and gold listeners receive the loaded values; ballDelegate is not called during
		// a load.
		if( diamondDelegate != null )
			diamondDelegate( Diamond );
		if( goldDelegate != null )
			goldDelegate( Gold );

		_uuid = !data.Keys.Contains(KEY_UUID) ? string.Empty : (string)data[KEY_UUID];
					
		_isFirstTime = !data.Keys.Contains(KEY_FIRST_TIME) ? true : (bool)data[KEY_FIRST_TIME];
		_reviewGamePlayCount = !data.Keys.Contains(KEY_REVIEW_GAME_PLAY_COUNT) ? 0 : (int)data[KEY_REVIEW_GAME_PLAY_COUNT];
		_reviewVisibleCount = !data.Keys.Contains(KEY_REVIEW_VISIBLE_COUNT) ? 2 : (int)data[KEY_REVIEW_VISIBLE_COUNT];
		_attendanceDay = !data.Keys.Contains(KEY_ATTENDANCE_DAY) ? 0 : (int)data[KEY_ATTENDANCE_DAY];
		
		_item_sizeUp = !data.Keys.Contains(KEY_ITEM_SIZE_UP) ? 2 : (int)data[KEY_ITEM_SIZE_UP];
		_item_bonusPin = !data.Keys.Contains(KEY_ITEM_BONUS_PIN) ? 2 : (int)data[KEY_ITEM_BONUS_PIN];
		_item_noGutter = !data.Keys.Contains(KEY_ITEM_NOGUTTER) ? 2 : (int)data[KEY_ITEM_NOGUTTER];
		_item_twinBall = !data.Keys.Contains(KEY_ITEM_TWIN_BALL) ? 2 : (int)data[KEY_ITEM_TWIN_BALL];
		_item_ghostBall = !data.Keys.Contains(KEY_ITEM_GHOST_BALL) ? 2 : (int)data[KEY_ITEM_GHOST_BALL];
		
		_clearLevel = !data.Keys.Contains(KEY_CLEAR_LEVEL) ? 0 : (int)data[KEY_CLEAR_LEVEL];
		_clearBonusLevel = !data.Keys.Contains(KEY_CLEAR_BONUS_LEVEL) ? 0 : (int)data[KEY_CLEAR_BONUS_LEVEL];
		_bonusRewardLevel = !data.Keys.Contains(KEY_BONUS_REAWRD_LEVEL) ? 0 : (int)data[KEY_BONUS_REAWRD_LEVEL];
		parseClearGradeSaveData( !data.Keys.Contains(KEY_CLEAR_GRADE) ? string.Empty : (string)data[KEY_CLEAR_GRADE] );
		parseBestScoreSaveData( !data.Keys.Contains(KEY_BEST_SCORE) ? string.Empty : (string)data[KEY_BEST_SCORE] );
		
		// stat
		_winCount = !data.Keys.Contains(KEY_WIN) ? 0 : (int)data[KEY_WIN];
		_drawCount = !data.Keys.Contains(KEY_DRAW) ? 0 : (int)data[KEY_DRAW];
		_loseCount = !data.Keys.Contains(KEY_LOSE) ? 0 : (int)data[KEY_LOSE];
		
		_multiTotalScore = !data.Keys.Contains(KEY_MULTI_TOTAL_SCORE) ? 0 : (int)data[KEY_MULTI_TOTAL_SCORE];
		_multiBestScore = !data.Keys.Contains(KEY_MULTI_BEST_SCORE) ? 0 : (int)data[KEY_MULTI_BEST_SCORE];
		_multiStrikeCount = !data.Keys.Contains(KEY_MULTI_STRIKE) ? 0 : (int)data[KEY_MULTI_STRIKE];
		_multiSpareCount = !data.Keys.Contains(KEY_MULTI_SPARE) ? 0 : (int)data[KEY_MULTI_SPARE];
		_multiPerfectCount = !data.Keys.Contains(KEY_MULTI_PERFECT) ? 0 : (int)data[KEY_MULTI_PERFECT];
		
		_stageStrikeCount = !data.Keys.Contains(KEY_STAGE_STRIKE) ? 0 : (int)data[KEY_STAGE_STRIKE];
		_stageSpareCount = !data.Keys.Contains(KEY_STAGE_SPARE) ? 0 : (int)data[KEY_STAGE_SPARE];
		_stagePerfectCount = !data.Keys.Contains(KEY_STAGE_PERFECT) ? 0 : (int)data[KEY_STAGE_PERFECT];
		
		// achievement
		_achi_star_600 = !data.Keys.Contains(KEY_ACHI_STAR_600) ? false : (bool)data[KEY_ACHI_STAR_600];
		_achi_star_900 = !data.Keys.Contains(KEY_ACHI_STAR_900) ? false : (bool)data[KEY_ACHI_STAR_900];
		_achi_star_1200 = !data.Keys.Contains(KEY_ACHI_STAR_1200) ? false : (bool)data[KEY_ACHI_STAR_1200];
		
		_achi_chip_100m = !data.Keys.Contains(KEY_ACHI_CHIP_100M) ? false : (bool)data[KEY_ACHI_CHIP_100M];
		_achi_chip_5b = !data.Keys.Contains(KEY_ACHI_CHIP_5B) ? false : (bool)data[KEY_ACHI_CHIP_5B];
		
		_achi_win_500 = !data.Keys.Contains(KEY_ACHI_WIN_500) ? false : (bool)data[KEY_ACHI_WIN_500];
		_achi_lose_100 = !data.Keys.Contains(KEY_ACHI_LOSE_100) ? false : (bool)data[KEY_ACHI_LOSE_100];
		
		_achi_strike_1000 = !data.Keys.Contains(KEY_ACHI_STRIKE_1000) ? false : (bool)data[KEY_ACHI_STRIKE_1000];
		_achi_spare_1000 = !data.Keys.Contains(KEY_ACHI_SPARE_1000) ? false : (bool)data[KEY_ACHI_SPARE_1000];
		_achi_perfect_1000 = !data.Keys.Contains(KEY_ACHI_PERFECT_1000) ? false : (bool)data[KEY_ACHI_PERFECT_1000];

		_isFirstIngame = !data.Keys.Contains(KEY_FIRST_INGAME) ? true : (bool)data[KEY_FIRST_INGAME];

		// inApp celldown
		_inappCooldown[0] = !data.Keys.Contains(KEY_INAPP_COOLDOWN_3000) ? DateTime.MinValue : DateTime.Parse((string)data[KEY_INAPP_COOLDOWN_3000]);
		_inappCooldown[1] = !data.Keys.Contains(KEY_INAPP_COOLDOWN_5000) ? DateTime.MinValue : DateTime.Parse((string)data[KEY_INAPP_COOLDOWN_5000]);
		_inappCooldown[2] = !data.Keys.Contains(KEY_INAPP_COOLDOWN_10000) ? DateTime.MinValue : DateTime.Parse((string)data[KEY_INAPP_COOLDOWN_10000]);
		_inappCooldown[3] = !data.Keys.Contains(KEY_INAPP_COOLDOWN_30000) ? DateTime.MinValue : DateTime.Parse((string)data[KEY_INAPP_COOLDOWN_30000]);
		_inappCooldown[4] = !data.Keys.Contains(KEY_INAPP_COOLDOWN_50000) ? DateTime.MinValue : DateTime.Parse((string)data[KEY_INAPP_COOLDOWN_50000]);
		_inappCooldown[5] = !data.Keys.Contains(KEY_INAPP_COOLDOWN_100000) ? DateTime.MinValue : DateTime.Parse((string)data[KEY_INAPP_COOLDOWN_100000]);
	}
	#endregion
}
