/*
 * Popup whose description is filled from localized entry 26 each time it is enabled; its buttons
 * quit the app, open the more-games scene once that view reports ready, or close the popup, each
 * after playing the button sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitPopup: UIScreen {

	[SerializeField]
	private Text _description;
	[SerializeField]
	private GameObject _btnMore;
	
	void OnEnable() {
		_description.text = XmlLocalization.GetValue (26);
	}
	void OnDisable() {
	}

	public void quitApplication() {
		SoundManager.PlaySound(_soundButton, 1.0f);
		Application.Quit();
	}

	public void showMoreGames() {
		SoundManager.PlaySound(_soundButton, 1.0f);

		if (MoreManager.Instance.isMoreViewOk()) {
			UIManager.Instance.changeScene("MoreScene");
		} else {
		}
	}

	public override void close() {
		SoundManager.PlaySound(_soundButton, 1.0f);
		base.close();
	}
}
