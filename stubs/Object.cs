// Stand-in for UnityEngine's object model (Unity is the host and is not rebuilt): objects, components,
// behaviours and their lifecycle, with only the members the scripts call. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;

		public string name { get; set; }

		public static void DontDestroyOnLoad( Object target )
		{
			GameObject go = target as GameObject ?? ( (Component)target ).gameObject;
			go._kept = true;
		}

		// As in Unity, a destroyed object compares equal to null.
		private static bool isAlive( Object o )
		{
			return !object.ReferenceEquals( o, null ) && !o._destroyed;
		}
		public static bool operator ==( Object a, Object b )
		{
			if( !isAlive( a ) || !isAlive( b ) )
				return !isAlive( a ) && !isAlive( b );
			return object.ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b )
		{
			return !( a == b );
		}
		public override bool Equals( object other )
		{
			return this == other as Object;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> _all = new List<GameObject>();
		internal bool _kept;
		private bool _active = true;
		private List<Component> _components = new List<Component>();

		public Transform transform { get; private set; }
		public bool activeSelf { get { return _active; } }

		public GameObject() : this( "New Game Object" )
		{
		}
		public GameObject( string name )
		{
			this.name = name;
			transform = AddComponent<Transform>();
			_all.Add( this );
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent( typeof( T ) );
		}
		public Component AddComponent( Type componentType )
		{
			Component component = (Component)Activator.CreateInstance( componentType );
			component.gameObject = this;
			_components.Add( component );
			if( _active && component is MonoBehaviour )
				( (MonoBehaviour)component ).activate();
			return component;
		}
		public T GetComponent<T>()
		{
			foreach( Component c in _components ) {
				if( c is T )
					return (T)(object)c;
			}
			return default( T );
		}

		/// <summary>
		/// There is no hierarchy here, so only this object's behaviours change, whereas Unity's
		/// SetActive also reaches child objects.
		/// </summary>
		public void SetActive( bool value )
		{
			if( _active == value || _destroyed )
				return;
			_active = value;
			foreach( MonoBehaviour mb in behaviours() ) {
				if( value )
					mb.activate();
				else
					mb.deactivate();
			}
		}

		internal List<MonoBehaviour> behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach( Component c in _components ) {
				if( c is MonoBehaviour )
					list.Add( (MonoBehaviour)c );
			}
			return list;
		}

		internal void destroy()
		{
			if( _destroyed )
				return;
			SetActive( false );
			foreach( MonoBehaviour mb in behaviours() )
				mb.destroyed();
			_destroyed = true;
			foreach( Component c in _components )
				c._destroyed = true;
			_all.Remove( this );
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Vector3 eulerAngles { get; set; }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if( _enabled == value )
					return;
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if( mb != null && gameObject.activeSelf ) {
					if( value )
						mb.activate();
					else
						mb.disable();
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		private class Routine
		{
			public IEnumerator steps;
			public object wait;
			public int frame;
			public double until;
		}

		private bool _awoken, _started, _onEnabled;
		private List<Routine> _routines = new List<Routine>();

		public static void print( object message )
		{
			Debug.Log( message );
		}

		/// <summary>
		/// The first step runs at once, as in Unity. Unlike Unity, nothing is returned, whereas
		/// Unity returns a Coroutine. It also starts on an inactive object, where Unity logs an
		/// error and starts none.
		/// </summary>
		public void StartCoroutine( IEnumerator routine )
		{
			Routine r = new Routine { steps = routine };
			_routines.Add( r );
			advance( r );
		}
		public void StopAllCoroutines()
		{
			_routines.Clear();
		}

		// Unity calls these by name, private or not, on the script's class and its bases.
		private void call( string method )
		{
			for( Type t = GetType(); t != typeof( MonoBehaviour ); t = t.BaseType ) {
				MethodInfo m = t.GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null );
				if( m != null ) {
					m.Invoke( this, null );
					return;
				}
			}
		}

		internal void activate()
		{
			if( !_awoken ) {
				_awoken = true;
				call( "Awake" );
			}
			if( enabled && !_onEnabled && gameObject.activeSelf && !_destroyed ) {
				_onEnabled = true;
				call( "OnEnable" );
			}
		}
		internal void disable()
		{
			if( _onEnabled ) {
				_onEnabled = false;
				call( "OnDisable" );
			}
		}
		// A deactivated object's coroutines stop, as in Unity.
		internal void deactivate()
		{
			_routines.Clear();
			disable();
		}
		internal void destroyed()
		{
			if( _awoken )
				call( "OnDestroy" );
		}

		internal void update()
		{
			if( !_onEnabled || _destroyed )
				return;
			if( !_started ) {
				_started = true;
				call( "Start" );
			}
			call( "Update" );
		}

		internal void runCoroutines()
		{
			foreach( Routine r in new List<Routine>( _routines ) ) {
				if( _destroyed || !_routines.Contains( r ) )
					return;
				WWW www = r.wait as WWW;
				// Any other yielded value, WaitForEndOfFrame included, resumes on a later frame,
				// whereas Unity resumes WaitForEndOfFrame at the end of the same frame.
				if( www != null ? www.isDone : ( r.until > 0 ? Host._time >= r.until : Host._frame > r.frame ) )
					advance( r );
			}
		}

		private void advance( Routine r )
		{
			if( !r.steps.MoveNext() ) {
				_routines.Remove( r );
				return;
			}
			r.wait = r.steps.Current;
			r.frame = Host._frame;
			r.until = 0;
			if( r.wait is WaitForSeconds )
				r.until = Host._time + ( (WaitForSeconds)r.wait )._seconds - 1e-6;
			else if( r.wait is WaitForSecondsRealtime )
				r.until = Host._time + ( (WaitForSecondsRealtime)r.wait )._seconds - 1e-6;
		}
	}
}
