using UnityEngine;
using UnityEngine.UI;

public class ScrollController : MonoBehaviour
{
	[SerializeField]
	private ScrollRect _scrollRect;

	/// <summary>
	/// The list lays maxStage stages rowCount to a row, and scrolls to the row holding the next stage
	/// to play: 1 is the first row at the top, 0 the last.
	/// </summary>
	public void setScroll( int maxStage, int rowCount )
	{
		int rows = ( maxStage + rowCount - 1 ) / rowCount;
		int nextStage = System.Math.Min( PlayerInfo.Instance.clearLevel + 1, maxStage );
		int row = ( nextStage - 1 ) / rowCount;
		_scrollRect.verticalNormalizedPosition = ( rows > 1 ) ? 1f - (float)row / ( rows - 1 ) : 1f;
	}
}
