// Stand-in for UnityEngine's values, engine services and assets (Unity is the host and is not rebuilt),
// with only the members the scripts call. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
	[AttributeUsage( AttributeTargets.Field )]
	public sealed class SerializeField : Attribute
	{
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2( float x, float y )
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect( float x, float y, float width, float height )
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color( float r, float g, float b )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}
	}

	public static class Random
	{
		private static System.Random _random = new System.Random();
		// The upper bound is exclusive.
		public static int Range( int min, int max )
		{
			return _random.Next( min, max );
		}
	}

	public static class Mathf
	{
		public static float Lerp( float a, float b, float t )
		{
			t = Math.Clamp( t, 0f, 1f );
			return a + ( b - a ) * t;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		internal static HashSet<KeyCode> _down = new HashSet<KeyCode>();
		public static bool GetKeyDown( KeyCode key )
		{
			return _down.Contains( key );
		}
	}

	public static class Debug
	{
		public static void Log( object message )
		{
			Console.WriteLine( message );
		}
		public static void LogError( object message )
		{
			Console.Error.WriteLine( message );
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }
		internal static bool _quit;
		internal static string _openedUrl;

		/// <summary>
		/// Quit and OpenURL only record the request here, whereas Unity closes the player and opens
		/// the address.
		/// </summary>
		public static void Quit()
		{
			_quit = true;
		}
		public static void OpenURL( string url )
		{
			_openedUrl = url;
		}
	}

	/// <summary>
	/// Loads from the Resources folder beside the built program: a text file as a TextAsset, an image
	/// as a Sprite, null when absent.
	/// </summary>
	public static class Resources
	{
		public static Object Load( string path )
		{
			// Files are read from disk beside the program on each call, whereas Unity loads from
			// assets packed into the build.
			string file = Path.Combine( AppContext.BaseDirectory, "Resources", path );
			string dir = Path.GetDirectoryName( file );
			if( !Directory.Exists( dir ) )
				return null;
			foreach( string found in Directory.GetFiles( dir, Path.GetFileName( file ) + ".*" ) ) {
				string ext = Path.GetExtension( found ).ToLowerInvariant();
				if( ext == ".png" || ext == ".jpg" || ext == ".jpeg" ) {
					Texture2D tex = new Texture2D( 2, 2 );
					if( tex.LoadImage( File.ReadAllBytes( found ) ) )
						return Sprite.Create( tex, new Rect( 0, 0, tex.width, tex.height ), new Vector2( 0.5f, 0.5f ) );
				} else {
					return new TextAsset { text = File.ReadAllText( found ) };
				}
			}
			return null;
		}
		public static T Load<T>( string path ) where T : Object
		{
			return Load( path ) as T;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public FilterMode filterMode { get; set; }

		public Texture2D( int width, int height )
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Decodes PNG or JPEG bytes and takes the image's size; false on bytes it can't decode.
		/// </summary>
		public bool LoadImage( byte[] data )
		{
			try {
				// Only the size is kept, whereas Unity's LoadImage also loads the pixels into the
				// texture.
				ImageResult image = ImageResult.FromMemory( data );
				width = image.Width;
				height = image.Height;
				return true;
			} catch( Exception ) {
				return false;
			}
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create( Texture2D texture, Rect rect, Vector2 pivot )
		{
			// The pivot is ignored here, whereas a Unity sprite keeps it.
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// A device: it plays nothing.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public bool mute { get; set; }

		public void PlayOneShot( AudioClip clip, float volumeScale )
		{
		}
	}

	public class WaitForSeconds
	{
		internal float _seconds;
		public WaitForSeconds( float seconds )
		{
			_seconds = seconds;
		}
	}

	public class WaitForSecondsRealtime
	{
		internal float _seconds;
		public WaitForSecondsRealtime( float time )
		{
			_seconds = time;
		}
	}

	public class WaitForEndOfFrame
	{
	}
}
