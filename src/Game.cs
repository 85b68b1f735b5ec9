using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The match: the pins each throw knocked down for player slots 1 to 4 (offline player 2 is slot 2,
/// the online opponent slot 4), scored by ten-pin rules. Instance is null outside a match.
/// </summary>
public class Game : MonoBehaviour
{
	private static Game _instance;
	public static Game Instance {
		get {
			return _instance;
		}
	}

	private List<int>[] _throws = { new List<int>(), new List<int>(), new List<int>(), new List<int>() };
	private AudioSource _audioSource;

	void Awake()
	{
		_instance = this;
		_audioSource = gameObject.AddComponent<AudioSource>();
		changedSound( PlayerInfo.Instance.IsSound );
	}

	/// <summary>
	/// Records the pins one throw knocked down, as the physics reports them.
	/// </summary>
	public void addThrow( int player, int pinCount )
	{
		_throws[player - 1].Add( pinCount );
	}

	private int getPin( List<int> throws, int index )
	{
		return ( index < throws.Count ) ? throws[index] : 0;
	}

	/// <summary>
	/// Ten frames; a strike adds the next two throws, a spare the next one. The tenth frame's extra
	/// throws only count as its bonus.
	/// </summary>
	public int getTotalScore( int player )
	{
		List<int> throws = _throws[player - 1];
		int score = 0;
		int index = 0;
		for( int frame = 0; frame < 10 && index < throws.Count; frame++ ) {
			if( throws[index] == 10 ) {
				score += 10 + getPin( throws, index + 1 ) + getPin( throws, index + 2 );
				index += 1;
			} else if( throws[index] + getPin( throws, index + 1 ) == 10 ) {
				score += 10 + getPin( throws, index + 2 );
				index += 2;
			} else {
				score += throws[index] + getPin( throws, index + 1 );
				index += 2;
			}
		}
		return score;
	}

	public bool isPerfectGame( int player )
	{
		List<int> throws = _throws[player - 1];
		return throws.Count == 12 && throws.TrueForAll( pin => pin == 10 );
	}

	/// <summary>
	/// All the pins player 1 knocked down in a bonus-stage or hundred-pin round.
	/// </summary>
	public int getBonusTotalPin()
	{
		int total = 0;
		foreach( int pin in _throws[0] ) {
			total += pin;
		}
		return total;
	}

	public void changedSound( bool isSound )
	{
		_audioSource.mute = !isSound;
	}
}
