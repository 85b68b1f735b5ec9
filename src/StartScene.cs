using UnityEngine;

/// <summary>
/// The first scene: loads the saved player, then enters GdprScene while GdprManager checks the IP or
/// asks for consent, else MainScene.
/// </summary>
public class StartScene : MonoBehaviour
{
	void Start()
	{
		PlayerInfo.Instance.load();
		
		if(GdprManager.Instance.isGdprIpChecking || GdprManager.Instance.isGdprPopOn)
		{
			UIManager.Instance.changeScene("GdprScene");
		}
		else
		{
			UIManager.Instance.changeScene("MainScene");
		}
	}
}
