// Stand-in for the maker's more-games promotion. There is no promotion server here: the more view is
// not ready until the host sets isMoreViewReady. See README.md.
using UnityEngine;

public class MoreManager : MonoBehaviour
{
	private static MoreManager _instance;
	public static MoreManager Instance {
		get {
			if( _instance == null ) {
				GameObject go = new GameObject( "MoreManager" );
				_instance = go.AddComponent<MoreManager>();
				DontDestroyOnLoad( go );
			}
			return _instance;
		}
	}

	public bool isMoreViewReady;

	public bool isMoreViewOk()
	{
		return isMoreViewReady;
	}
}
