using UnityEngine;

/// <summary>
/// The swipe of the levels panel, used when the levels do not fit; leftBorderX is how far it goes.
/// </summary>
public class SwipePanelLevel : MonoBehaviour {
	public float leftBorderX;
}
