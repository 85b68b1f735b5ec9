// Not part of Unity: the host's part of the stand-in, for the tests and the example. It steps frames,
// presses keys, sets persistentDataPath, builds objects with their serialized fields set as a scene
// holds them, and destroys everything to begin afresh. See README.md.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal static double _time;
		internal static int _frame;
		private static HashSet<KeyCode> _pressed = new HashSet<KeyCode>();

		public static string persistentDataPath { set { Application.persistentDataPath = value; } }
		/// <summary>What Application.Quit and OpenURL were asked.</summary>
		public static bool quitRequested { get { return Application._quit; } }
		public static string openedUrl { get { return Application._openedUrl; } }

		/// <summary>The key reads as pressed during the next frame.</summary>
		public static void press( KeyCode key )
		{
			_pressed.Add( key );
		}

		/// <summary>One frame: Update on the active behaviours, then the coroutines that are due.</summary>
		public static void step( float seconds )
		{
			_frame++;
			_time += seconds;
			Time.deltaTime = seconds;
			Input._down = _pressed;
			_pressed = new HashSet<KeyCode>();

			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach( GameObject go in GameObject._all )
				all.AddRange( go.behaviours() );
			foreach( MonoBehaviour mb in all )
				mb.update();
			foreach( MonoBehaviour mb in all )
				mb.runCoroutines();
			Input._down = new HashSet<KeyCode>();
		}

		/// <summary>Steps frames of the given length until the given time has passed.</summary>
		public static void run( float seconds, float frame = 1f / 30f )
		{
			for( float t = 0f; t < seconds; t += frame )
				step( frame );
		}

		public static void reset()
		{
			foreach( GameObject go in new List<GameObject>( GameObject._all ) )
				go.destroy();
			_time = 0;
			_frame = 0;
			Time.deltaTime = 0f;
			_pressed.Clear();
			Input._down.Clear();
			Application._quit = false;
			Application._openedUrl = null;
			SceneManager._active = new Scene();
		}

		/// <summary>
		/// An inactive object holding T, whose empty serialized references are filled as a scene holds
		/// them: each GameObject (inactive) and component on an object of the field's name, each asset a
		/// blank placeholder. Activate it when the scene shows it.
		/// </summary>
		public static T build<T>( string name ) where T : MonoBehaviour
		{
			GameObject go = new GameObject( name );
			go.SetActive( false );
			T component = go.AddComponent<T>();
			wire( component );
			return component;
		}

		/// <summary>Fills the empty serialized references of a component, as build does.</summary>
		public static void wire( MonoBehaviour target )
		{
			for( Type t = target.GetType(); t != typeof( MonoBehaviour ); t = t.BaseType ) {
				foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ) {
					if( !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null )
						continue;
					Array array = f.GetValue( target ) as Array;
					if( array != null ) {
						for( int i = 0; i < array.Length; i++ ) {
							if( array.GetValue( i ) == null )
								array.SetValue( make( f.FieldType.GetElementType(), f.Name + i ), i );
						}
					} else if( f.GetValue( target ) == null ) {
						object value = make( f.FieldType, f.Name );
						if( value != null )
							f.SetValue( target, value );
					}
				}
			}
		}

		private static object make( Type type, string name )
		{
			if( type == typeof( GameObject ) ) {
				GameObject go = new GameObject( name );
				go.SetActive( false );
				return go;
			}
			if( typeof( Component ).IsAssignableFrom( type ) ) {
				GameObject go = new GameObject( name );
				go.SetActive( false );
				Component component = go.AddComponent( type );
				if( component is MonoBehaviour )
					wire( (MonoBehaviour)component );
				go.SetActive( true );
				return component;
			}
			if( typeof( Object ).IsAssignableFrom( type ) && type.GetConstructor( Type.EmptyTypes ) != null ) {
				Object asset = (Object)Activator.CreateInstance( type );
				asset.name = name;
				return asset;
			}
			return null;
		}

		/// <summary>Sets a serialized field as the Inspector sets it.</summary>
		public static void set( object target, string field, object value )
		{
			find( target, field ).SetValue( target, value );
		}
		public static T get<T>( object target, string field )
		{
			return (T)find( target, field ).GetValue( target );
		}
		private static FieldInfo find( object target, string field )
		{
			for( Type t = target.GetType(); t != null; t = t.BaseType ) {
				FieldInfo f = t.GetField( field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
				if( f != null )
					return f;
			}
			throw new MissingFieldException( target.GetType().Name, field );
		}
	}
}
