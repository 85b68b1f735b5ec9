/*
 * Plays the sprite list once into the target image, one sprite every _deltaTime seconds, and stops
 * on the last one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAnimation : MonoBehaviour
{
	[SerializeField] private Image _targetImage;
	[SerializeField] private Sprite[] _imageList;
	
	[SerializeField] private float _deltaTime = 1.0f;
	private int _cnt;
	private float _time;
	
	void Update()
	{
		if(_cnt >= _imageList.Length)
		{
			return;
		}
		
		_time += Time.deltaTime;
		
		if(_time >= _deltaTime)
		{
			_targetImage.sprite = _imageList[_cnt];
			// Subtracting the interval keeps the leftover time, so with an interval of 1.0 and an
			// accumulated 1.2, the next sprite is due after 0.8 more seconds.
			_time -= _deltaTime;
			_cnt++;
		}
	}
}
