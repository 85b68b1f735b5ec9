/*
 * Result screen for a single stage. On enabling it deletes the temporary stage save, records the
 * best score and grades the run from 0 (fail) to 4 (perfect) against the stage thresholds. It also
 * pays the clear bonus for levels 5 and 10 and the grade reward, unlocks the next-stage button,
 * and stores the grade and clear level. setStarAnimation and setBonusRewardAnimation then present
 * the result. _grade connects OnEnable to setStarAnimation, which must run only after the grade
 * has been set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class ResultStageManager : MonoBehaviour {
	
	[SerializeField]
	private Image _highGame;
	
	[SerializeField]
	private GameObject _panel;
	[SerializeField]
	private GameObject _bonusPanel;
	[SerializeField]
	private Text _bonusReward;
	
	[SerializeField]
	private Text _stageResult;
	[SerializeField]
	private Color _clearColor = new Color(1.0f, 0.7843f, 0.2705f);
	[SerializeField]
	private Color _failColor = new Color(0.7333f, 0.2862f, 0.3137f);
	/// <summary>
	/// Three star slots. setStarAnimation indexes 0 to 2, so all three must be assigned.
	/// </summary>
	[SerializeField]
	private ResultStarController[] _starImage = new ResultStarController[3];
	[SerializeField]
	private ResultStarController _perfectImage;
	
	[SerializeField]
	private Text _totalScore;
	[SerializeField]
	private Color _clearTotalScoreColor = new Color(1.0f, 0.396f, 0.345f);
	[SerializeField]
	private Color _failTotalScoreColor = new Color(0.3686f, 0.3686f, 0.3686f);
	
	[SerializeField]
	private Text _bestScore;
	
	[SerializeField]
	private Image _rewardIcon;
	[SerializeField]
	private Text _rewardText;
	
	[SerializeField]
	private Text _requireScore;
	
	[SerializeField]
	private Button _nextButton;
	
	[SerializeField]
	private GameObject _btnShare;
	
	[SerializeField]
	private Button _btnRewardAd;
	
	[SerializeField]
	private AudioClip _soundPerfect;
	[SerializeField]
	private AudioClip _soundClear;
	[SerializeField]
	private AudioClip _soundFail;
	
	/// <summary>
	/// 0 is a fail, 1 to 3 come from score thresholds and 4 is a perfect game. OnEnable sets it,
	/// and setStarAnimation and the reward switch read it.
	/// </summary>
	private int _grade;
	
	void OnEnable() {
		
		// 임시 스테이지 데이터 지운다.
		string path = string.Format("{0}{1}", Application.persistentDataPath, "/temp_stage.dat");
		if(System.IO.File.Exists(path)) {
			System.IO.File.Delete(path);		
		}
		
		int myScore = Game.Instance.getTotalScore (1);
		int level = PlayerInfo.Instance.level;
		
		// 최고 기록 갱신
		_highGame.enabled = PlayerInfo.Instance.setBestScore (level, myScore);
		
		// Perfect is tested first, so it outranks every score threshold. Otherwise the highest
		// threshold met decides: with thresholds 100, 200 and 300, a score of 250 gives grade 2
		// and 99 gives 0.
		if (Game.Instance.isPerfectGame (1)) {
			_grade = 4;
			// 퍼펙트 횟수 추가
			PlayerInfo.Instance.stagePerfectCount++;
		}
		else if (myScore >= GameManager.Instance.stageScore3) {
			_grade = 3;
		}
		else if (myScore >= GameManager.Instance.stageScore2) {
			_grade = 2;
		}
		else if (myScore >= GameManager.Instance.stageScore1) {
			_grade = 1;
		}
		else {
			_grade = 0;
		}
		
		// 5, 10 스테이지 클리어 보너스
		bool isBonusGrade = false;
		int bonusReard = 0;
		if (level == 5) {
			isBonusGrade = true;
			bonusReard = 10000;
		} else if(level == 10) {
			isBonusGrade = true;
			bonusReard = 20000;
		}
		
		// The bonus is paid only on a clear and only while bonusRewardLevel is below this level;
		// the level is then recorded, so clearing level 5 again pays nothing. When paid, the main
		// panel is replaced by the bonus panel and its count-up.
		if (_grade > 0 && isBonusGrade && PlayerInfo.Instance.bonusRewardLevel < level) {
			PlayerInfo.Instance.Gold += bonusReard;
			PlayerInfo.Instance.bonusRewardLevel = level;
			_panel.SetActive (false);
			_bonusPanel.SetActive (true);
			_bonusReward.text = "+ 0";
			StartCoroutine(setBonusRewardAnimation (bonusReard));
		}
		
		// 효과음
		if (_grade >= 4) {
			SoundManager.PlaySound(_soundPerfect, 1.0f);
		}
		else if (_grade > 0) {
			SoundManager.PlaySound(_soundClear, 1.0f);
		}
		else {
			SoundManager.PlaySound(_soundFail, 1.0f);
		}
		
		// 다음 버튼 락
		bool enabledNextBt = false;
		// The next button stays locked on the last stage, 1000.
		if (level < 1000) {
			
			// 다음 스테이지가 해금이 되어있나?
			if (level <= PlayerInfo.Instance.clearLevel) {
				enabledNextBt = true;
			}
			
			// 이판에서 스테이지 클리어 했나?
			if (_grade > 0) {
				enabledNextBt = true;
			}
		}
		_nextButton.interactable = enabledNextBt;
		
		// 그레이드 저장
		PlayerInfo.Instance.setClearGrade (level, _grade);
		
		if (_grade > 0) {
			// 스테이지 레벨 업
			PlayerInfo.Instance.clearLevel = level;
			_stageResult.text = string.Format("CLEAR !");
			_stageResult.color = _clearColor;
		}
		else {
			_stageResult.text = string.Format("FAILURE");
			_stageResult.color = _failColor;
		}
		
		setStarAnimation ();
		
		_totalScore.text = myScore.ToString ();
		_totalScore.color = (_grade > 0) ? _clearTotalScoreColor : _failTotalScoreColor;
		
		_bestScore.text = string.Format("BEST {0}", PlayerInfo.Instance.getBestScore(level));
		
		if (_grade > 0) {
			
			// 보상
			int reward = 10;
			// Each grade from 1 to 4 maps to its own GameManager reward.
			switch (_grade) {
			case 1:
				reward = GameManager.Instance.stageReward1;
				break;
			case 2:
				reward = GameManager.Instance.stageReward2;
				break;
			case 3:
				reward = GameManager.Instance.stageReward3;
				break;
			case 4:
				reward = GameManager.Instance.stageRewardPerfect;
				break;
			}
			
			PlayerInfo.Instance.Gold += reward;
			
			_requireScore.enabled = false;
			
			_rewardIcon.enabled = true;
			_rewardText.enabled = true;
			
			string tempStr = Utils.getNumberUnit(reward);
			// From 1000 up, the last character of the getNumberUnit text is wrapped in a size-30
			// rich-text tag so it renders apart from the digits before it.
			if(reward >= 1000) {
				_rewardText.text = string.Format("+ {0}<size=30>{1}</size>", tempStr.Substring(0, tempStr.Length-1), tempStr.Substring(tempStr.Length-1) );
			}
			else {
				_rewardText.text = string.Format("+ {0}", tempStr);
			}
		}
		else {
			_requireScore.enabled = true;
			
			_rewardIcon.enabled = false;
			_rewardText.enabled = false;
			
			// On failure the first threshold is shown as the score needed to clear.
			_requireScore.text = string.Format("CLEAR {0}", GameManager.Instance.stageScore1);
		}
		
		path = string.Empty;
		if(GameManager.Instance.myLanguage.Equals("ko"))
		{
			path = "RewardAd/ad_reward_result_ko";
		}else if(GameManager.Instance.myLanguage.Equals("ja"))
		{
			path = "RewardAd/ad_reward_result_ja";
		}else if(GameManager.Instance.myLanguage.Equals("zhs"))
		{
			path = "RewardAd/ad_reward_result_zh-hans";
		}else if(GameManager.Instance.myLanguage.Equals("zht"))
		{
			path = "RewardAd/ad_reward_result_zh-hant";
		}else if(GameManager.Instance.myLanguage.Equals("de"))
		{
			path = "RewardAd/ad_reward_result_de";
		}else if(GameManager.Instance.myLanguage.Equals("it"))
		{
			path = "RewardAd/ad_reward_result_it";
		}else if(GameManager.Instance.myLanguage.Equals("es"))
		{
			path = "RewardAd/ad_reward_result_es";
		}else if(GameManager.Instance.myLanguage.Equals("fr"))
		{
			path = "RewardAd/ad_reward_result_fr";
		}else if(GameManager.Instance.myLanguage.Equals("id"))
		{
			path = "RewardAd/ad_reward_result_id";
		}else if(GameManager.Instance.myLanguage.Equals("pt"))
		{
			path = "RewardAd/ad_reward_result_pt-br";
		}else if(GameManager.Instance.myLanguage.Equals("vi"))
		{
			path = "RewardAd/ad_reward_result_vi";
		}else if(GameManager.Instance.myLanguage.Equals("tr"))
		{
			path = "RewardAd/ad_reward_result_tr";
		}else if(GameManager.Instance.myLanguage.Equals("th"))
		{
			path = "RewardAd/ad_reward_result_th";
		}else if(GameManager.Instance.myLanguage.Equals("ru"))
		{
			path = "RewardAd/ad_reward_result_ru";
		}else if(GameManager.Instance.myLanguage.Equals("hi"))
		{
			path = "RewardAd/ad_reward_result_hi";
		}
		else
		{
			path = "RewardAd/ad_reward_result_en";
		}
	}
	
	/// <summary>
	/// Grades 1 to 3 animate that many stars from index 0. Grade 4 animates all three with the
	/// perfect flag set and then the perfect image as index 3. A fail animates nothing.
	/// </summary>
	public void setStarAnimation() {
		
		// 실패이면 처리할거 없이 나간다.
		if (_grade <= 0) 
			return;
		
		for(int i=0; i<3; i++) {
			if(i < _grade) {
				_starImage[i].setAction(i, (_grade==4));
			}
		}
		
		// 퍼펙트면
		if (_grade == 4) {
			_perfectImage.setAction(3, false);
		}
	}
	
	private IEnumerator setBonusRewardAnimation(int rewardValue) {
		
		float time = 0.0f;
		float percent = 0.0f;
		
		yield return new WaitForSeconds (0.8f);
		
		// Starts after a 0.8 s wait and runs about one second. The {0:#} format prints nothing for
		// zero, so early frames can read "+ ". The final line after the loop sets the exact
		// integer, because a float Lerp value formatted with # is rounded, not printed as the
		// whole reward.
		while( time <= 1.0f ) {
			time += Time.deltaTime;
			
			percent = time/1.0f;
			
			_bonusReward.text = string.Format("+ {0:#}", Mathf.Lerp (0, rewardValue, percent));
			
			yield return null;
		}
		
		_bonusReward.text = string.Format ("+ {0}", rewardValue);
		
		yield break;
	}
}
