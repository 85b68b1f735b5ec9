using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ResultStarController : MonoBehaviour
{
	[SerializeField]
	private Image _image;
	[SerializeField]
	private Sprite _perfectSprite;

	private const float DELAY_TIME = 0.3f;

	/// <summary>
	/// The star shows after a delay that grows with index; a perfect game shows the perfect sprite.
	/// </summary>
	public void setAction( int index, bool isPerfect )
	{
		_image.enabled = false;
		StartCoroutine( show( index, isPerfect ) );
	}

	IEnumerator show( int index, bool isPerfect )
	{
		yield return new WaitForSeconds( DELAY_TIME * ( index + 1 ) );
		if( isPerfect ) {
			_image.sprite = _perfectSprite;
		}
		_image.enabled = true;
	}
}
