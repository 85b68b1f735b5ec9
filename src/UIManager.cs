using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Keeps the scene's screens by name, the current screen with the ones before it, and the open popups.
/// The back key goes to the top popup, else to the current screen.
/// </summary>
public class UIManager : MonoBehaviour
{
	private static UIManager _instance;
	public static UIManager Instance {
		get {
			if( _instance == null ) {
				GameObject go = new GameObject( "UIManager" );
				_instance = go.AddComponent<UIManager>();
				DontDestroyOnLoad( go );
			}
			return _instance;
		}
	}

	private Dictionary<string, UIScreen> _screens = new Dictionary<string, UIScreen>();
	private Stack<UIScreen> _prevScreens = new Stack<UIScreen>();
	private UIScreen _currentScreen;
	private List<UIScreen> _popups = new List<UIScreen>();

	void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) ) {
			if( _popups.Count > 0 ) {
				_popups[_popups.Count - 1].backkey();
			} else if( _currentScreen != null ) {
				_currentScreen.backkey();
			}
		}
	}

	public void registScreen( string name, UIScreen screen )
	{
		_screens[name] = screen;
		if( screen.gameObject.activeSelf )
			_currentScreen = screen;
	}

	private UIScreen findScreen( string name )
	{
		UIScreen screen;
		if( !_screens.TryGetValue( name, out screen ) ) {
			Debug.LogError( "UIManager: no screen registered as " + name );
		}
		return screen;
	}

	public void showScreen( string name, int extraValue )
	{
		UIScreen screen = findScreen( name );
		if( screen == null )
			return;
		if( _currentScreen != null ) {
			_currentScreen.gameObject.SetActive( false );
			_prevScreens.Push( _currentScreen );
		}
		screen.setExtraValue( extraValue );
		screen.gameObject.SetActive( true );
		_currentScreen = screen;
	}

	/// <summary>
	/// The popup opens on top of the popups already open; one already open moves to the top.
	/// </summary>
	public void showPopup( string name, int extraValue, bool isOverlap )
	{
		UIScreen popup = findScreen( name );
		if( popup == null )
			return;
		popup.setExtraValue( extraValue );
		popup.gameObject.SetActive( true );
		_popups.Remove( popup );
		_popups.Add( popup );
	}

	public void closePopup()
	{
		if( _popups.Count == 0 )
			return;
		UIScreen popup = _popups[_popups.Count - 1];
		_popups.RemoveAt( _popups.Count - 1 );
		popup.gameObject.SetActive( false );
	}

	public void closeScene()
	{
		if( _currentScreen != null ) {
			_currentScreen.gameObject.SetActive( false );
		}
		_currentScreen = ( _prevScreens.Count > 0 ) ? _prevScreens.Pop() : null;
		if( _currentScreen != null ) {
			_currentScreen.gameObject.SetActive( true );
		}
	}

	public void changeScene( string sceneName )
	{
		_screens.Clear();
		_prevScreens.Clear();
		_popups.Clear();
		_currentScreen = null;
		SceneManager.LoadScene( sceneName );
	}
}
