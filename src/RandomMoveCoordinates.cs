using UnityEngine;

public enum RandomMoveCoordinates {
	/// <summary>
	/// None is 0, so an unset field selects no axes.
	/// </summary>
	None,
	XY,
	XZ,
	YZ,
	XYZ
}
