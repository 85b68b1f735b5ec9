/*
 * Static helpers for wrapping a value into a range, formatting numbers with unit suffixes or
 * thousands commas, loading an image file into a UI Image, and quadratic easing. Both unit
 * formatters scan a NumberUnit table from the largest threshold down and take the first match.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Utils : MonoBehaviour 
{
	/// <summary>
	/// Wraps num into [min, max) by moving one whole span at a time: with 0 and 360, 370 becomes 10
	/// and -30 becomes 330.
	/// </summary>
	public static float CLAMP_NUM( float min, float max, float num )
	{
		while( num >= max )
		{
			num -= max - min;
		}
		while( num < min )
		{
			num += max - min;
		}
		return num;
	}
	private struct NumberUnit
	{
		public long _number;
		public long _divideNumber;
		public string _unit;

		public NumberUnit( long number, string unit )
		{
			_number = number;
			_divideNumber = _number;
			_unit = unit;
		}
		public NumberUnit( long number, long divideNumber, string unit )
		{
			_number = number;
			_divideNumber = divideNumber;
			_unit = unit;
		}
	}
	public static string getNumberUnit( long number )
	{
		string unitString = null;
		List< NumberUnit > unit = new List< NumberUnit >();

		unit.Add( new NumberUnit( 1000000000, "B" ) );
		unit.Add( new NumberUnit( 1000000, "M" ) );
		unit.Add( new NumberUnit( 1000, "K" ) );
		unit.Add( new NumberUnit( 0, string.Empty ) );
		

		// For example, 1500000 first matches M and prints 1.5M, keeping at most two decimals.
		// Negative numbers match no entry, so unitString stays null and the fallback prints them
		// plainly.
		for( int i = 0; i < unit.Count; ++i )
		{
			
			if( number >= unit[i]._number )
			{
				float num;
				
				if( unit[i]._number > 0 )
				{
					num = (float)number / (float)unit[i]._divideNumber;
					
				}
				else
				{
					num = (float)number;
				}
				unitString = string.Format ("{0:0.##}{1}", num, unit [i]._unit);
				break;
			}
		}
		if( string.IsNullOrEmpty( unitString ) )
		{
			unitString = number.ToString();
		}
		return unitString;
	}
	public static string getLongNumberUnit( long number )
	{
		string unitString = string.Empty;
		List< NumberUnit > unit = new List< NumberUnit >();
		
		// Each divisor is smaller than its threshold, so 1500000000 reaches K and becomes
		// 1,500,000K. Values below that print in full with commas, and negatives return an empty
		// string.
		unit.Add( new NumberUnit( 100000000000000, 1000000000, "B" ) );
		unit.Add( new NumberUnit( 100000000000, 1000000, "M" ) );
		unit.Add( new NumberUnit( 1000000000, 1000, "K" ) );
		unit.Add( new NumberUnit( 0, string.Empty ) );
		
		
		for( int i = 0; i < unit.Count; ++i )
		{
			if( number >= unit[i]._number )
			{
				long num;
				if( unit[i]._number > 0 )
				{
					num = number / unit[i]._divideNumber;
					
				}
				else
				{
					num = number;
				}
				unitString = string.Format ("{0}{1}", getCommaNum (num), unit [i]._unit);
				break;
			}
		}
		return unitString;
	}
	public static string getCommaNum( long number )
	{
		string stringNum = number.ToString();
		int count = 0;
		// Walks leftward from the end and inserts a comma before every third digit. Each insert
		// lands at a lower index, so earlier positions stay valid: 1234567 gets commas at 4 and
		// then 1, giving 1,234,567.
		for( int i = stringNum.Length; i > 0; --i )
		{
			if( count > 0 )
			{
				if( count % 3 == 0 )
				{
					stringNum = stringNum.Insert( i, "," );
				}
			}
			
			count++;
		}
		return stringNum;
	}

	public static bool loadTextureFromFile( ref Image image, string path )
	{
		if( System.IO.File.Exists( path ) )
		{
			byte[] byteData = System.IO.File.ReadAllBytes( path );
			Debug.Log ("loadTexturefromFile length : " + byteData.Length);
			if( byteData.Length > 0 )
			{
				// LoadImage resizes this placeholder texture to the decoded image size. The method
				// returns false if the file is missing, empty or fails to decode.
				var tex = new Texture2D( 2, 2 );

				if (!tex.LoadImage( byteData ))
				{
					return false;
				}

				tex.filterMode = FilterMode.Bilinear;
				image.sprite = Sprite.Create( tex, new Rect( 0, 0, tex.width, tex.height ), new Vector2( 0.5f, 0.5f ) );
				return true;
			}
		}
		
		return false;
	}

	public static float EaseIn(float percent)
	{
		if(percent < 0)
			return 0;
		if(percent > 1)
			return 1;
		
		return percent * percent;
	}
	
	public static float EaseOut(float percent)
	{
		if(percent < 0)
			return 0;
		if(percent > 1)
			return 1;
		
		return percent * (2 - percent);
	}
	
	public static float EaseInOut(float percent)
	{
        // The two quadratic halves meet at 0.5 with value 0.5. For example, 0.75 gives -1 + 2.5 *
        // 0.75 = 0.875.
        return percent >= 0.5f ? (-1.0f + (4f - 2f*percent) * percent) : ((2f * percent) * percent);
	}
}
