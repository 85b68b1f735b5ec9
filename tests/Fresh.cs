using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// The singletons are shared, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Each test begins afresh through the host's reset, with its own persistentDataPath.
/// </summary>
public abstract class Fresh : IDisposable
{
	protected readonly string dataPath = Path.Combine( Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString( "N" ) );

	protected Fresh()
	{
		Host.reset();
		Directory.CreateDirectory( dataPath );
		Host.persistentDataPath = dataPath;
	}

	public void Dispose()
	{
		Host.reset();
		Directory.Delete( dataPath, true );
	}

	protected static PlayerInfo player { get { return PlayerInfo.Instance; } }
	protected static GameManager manager { get { return GameManager.Instance; } }
	protected static string scene { get { return SceneManager.GetActiveScene().name; } }
	protected string file( string name ) { return Path.Combine( dataPath, name ); }

	/// <summary>A screen registered with UIManager, as the scene holds it, hidden until shown.</summary>
	protected static T screen<T>( string name, bool isPopup = true ) where T : UIScreen
	{
		T s = Host.build<T>( name );
		Host.set( s, "_isPopup", isPopup );
		UIManager.Instance.registScreen( name, s );
		return s;
	}
}

/// <summary>A screen that lies outside these scripts, recording the extra value it was shown with.</summary>
public class Target : UIScreen
{
	public int extra = -1;
	public override void setExtraValue( int extraValue ) { extra = extraValue; }
}
