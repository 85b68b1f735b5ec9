// Stand-in for the maker's consent SDK. This machine gives no country code, and the IP-country check
// has no server here: it runs for about a second after Instance is first read, then the consent
// question is on until setAgree or setDisAgree records the answer. See README.md.
using UnityEngine;

public class GdprManager : MonoBehaviour
{
	private static GdprManager _instance;
	public static GdprManager Instance {
		get {
			if( _instance == null ) {
				GameObject go = new GameObject( "GdprManager" );
				_instance = go.AddComponent<GdprManager>();
				DontDestroyOnLoad( go );
			}
			return _instance;
		}
	}

	public string detailUrl = "http://localhost/privacy";
	private float _checkTime = 1.0f;
	private bool _isAnswered;
	public bool isAgree { get; private set; }

	public bool isNoCountryCode { get { return true; } }
	public bool isGdprIpChecking { get { return _checkTime > 0f; } }
	public bool isGdprPopOn { get { return !isGdprIpChecking && !_isAnswered; } }

	void Update()
	{
		_checkTime -= Time.deltaTime;
	}

	public void setAgree()
	{
		_isAnswered = true;
		isAgree = true;
	}

	public void setDisAgree()
	{
		_isAnswered = true;
		isAgree = false;
	}

	public void goDetailView()
	{
		Application.OpenURL( detailUrl );
	}
}
