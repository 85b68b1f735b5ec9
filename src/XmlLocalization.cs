using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// The game's texts, read from Resources/Localization.xml: each string by its id, one text per
/// language, English when the game's language has none.
/// </summary>
public class XmlLocalization : MonoBehaviour
{
	public enum Language
	{
		en, ko, ja, zhs, zht, de, it, es, fr, id, pt, vi, tr, th, ru, hi
	}

	/// <summary>
	/// Each key's value is its string's id.
	/// </summary>
	public enum Key
	{
		CHOICE_PURCHASE_DIAMOND = 20,
		CHOICE_PURCHASE_GOLD = 21,
		CHOICE_QUIT_GAME = 22,
		CHOICE_CONTINUE_GAME = 23,
		CHOICE_GOTO_MAIN_MULTIGAME = 24,
		CHOICE_RETRY = 25
	}

	private static XmlLocalization _instance;
	public static XmlLocalization Instance {
		get {
			if( _instance == null ) {
				GameObject go = new GameObject( "XmlLocalization" );
				_instance = go.AddComponent<XmlLocalization>();
				DontDestroyOnLoad( go );
			}
			return _instance;
		}
	}

	public Language m_GameLanguage = Language.en;
	private Dictionary<int, XElement> _strings = new Dictionary<int, XElement>();

	void Awake()
	{
		TextAsset xml = Resources.Load<TextAsset>( "Localization" );
		foreach( XElement element in XDocument.Parse( xml.text ).Root.Elements( "string" ) ) {
			_strings[(int)element.Attribute( "id" )] = element;
		}
	}

	public static string GetValue( Key key )
	{
		return GetValue( (int)key );
	}

	public static string GetValue( int id )
	{
		XElement element;
		if( !Instance._strings.TryGetValue( id, out element ) ) {
			Debug.LogError( "XmlLocalization: no string " + id );
			return string.Empty;
		}
		XElement text = element.Element( Instance.m_GameLanguage.ToString() ) ?? element.Element( Language.en.ToString() );
		return text.Value;
	}
}
