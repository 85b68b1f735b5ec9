/*
 * Result screen for a bonus round. Each time it is enabled it deletes the temporary stage save,
 * records the current level as the cleared bonus level, credits one diamond per ten pins, and
 * starts countOn. countOn waits one second and then counts a three-digit pin display and the
 * diamond total up from 0 over 1.5 seconds. The diamonds are credited before the count starts, so
 * the animation only shows an amount that has already been added.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ResultBonusManager : MonoBehaviour {
	
	[SerializeField]
	private Text _numX00;
	[SerializeField]
	private Text _num0X0;
	[SerializeField]
	private Text _num00X;
	
	[SerializeField]
	private Text _diamondCount;
	
	[SerializeField]
	private GameObject _btnShare;
	
	[SerializeField]
	private Button _btnRewardAd;
	
	/// <summary>
	/// Length in seconds of the count-up in countOn, measured after its fixed one-second pause.
	/// </summary>
	private float TOTAL_TIME = 1.5f;
	
	void OnEnable() {
		// 임시 스테이지 데이터 지운다.
		string path = string.Format("{0}{1}", Application.persistentDataPath, "/temp_stage.dat");
		if(System.IO.File.Exists(path)) {
			System.IO.File.Delete(path);		
		}
		
		// 최고 기록 갱신
		PlayerInfo.Instance.clearBonusLevel = PlayerInfo.Instance.level;

		_numX00.text = "0";
		_num0X0.text = "0";
		_num00X.text = "0";
		
		_diamondCount.text = "0";
		int totalPin = Game.Instance.getBonusTotalPin ();
		// Integer division drops the remainder: 347 pins give 34 diamonds, and 9 pins give none.
		// This matches the num/10 shown on the last frame of countOn.
		PlayerInfo.Instance.Diamond += totalPin/10;
		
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
		
		StartCoroutine (countOn (totalPin));
	}
	
	private IEnumerator countOn(int targetNum) {
		
		yield return new WaitForSeconds(1.0f);
		
		int num = 0;
		float time = 0.0f;
		float percent = 0.0f;
		while(true) {
			time += Time.deltaTime;
			
			percent = time / TOTAL_TIME;
			if (percent > 1.0f) {
				percent = 1.0f;
			}
			
			// percent is capped at 1, so the last frame lands exactly on targetNum. Between frames
			// the cast truncates: with 347 pins at time 0.75, Lerp gives 173.5, shown as 173.
			num = (int)Mathf.Lerp(0,targetNum,percent);
			// Splits num into hundreds, tens and units, so 347 shows as 3, 4 and 7. From 1000
			// upward the hundreds field holds more than one digit: 1234 shows 12, 3 and 4.
			_numX00.text = string.Format("{0:0}",num/100);
			_num0X0.text = string.Format("{0:0}",(num%100)/10);
			_num00X.text = string.Format("{0:0}",num%10);
			
			_diamondCount.text = string.Format("{0:0}",num/10);
			
			// The loop ends on the first frame at or past TOTAL_TIME, after that frame has drawn
			// the final value.
			if (time >= TOTAL_TIME) {
				break;
			}
			yield return null;
		}
		
		yield break;
	}
}
