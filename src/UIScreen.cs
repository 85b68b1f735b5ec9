/*
 * Base for screens and popups: close plays the button sound, then asks UIManager to close a popup
 * or a scene based on the inspector flag, and the back key closes by default.
 */
using UnityEngine;

public class UIScreen : MonoBehaviour 
{
	[SerializeField]
	private bool _isPopup;
	[SerializeField]
	protected AudioClip _soundButton;

	#region class Method.
	public void changeScene( string sceneName )
	{
		UIManager.Instance.changeScene( sceneName );
	}
	// virtual Method.
	public virtual void close()
	{
		SoundManager.PlaySound (_soundButton, 1f);

		if( _isPopup )
		{
			UIManager.Instance.closePopup();
		}
		else
		{
			UIManager.Instance.closeScene();
		}
	}
	// virtual Method for BackKey.
	public virtual bool backkey()
	{
		close ();

		return true;
	}
	public virtual void setExtraValue(int extraValue)
	{
	}
	#endregion
}
