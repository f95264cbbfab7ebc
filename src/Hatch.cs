/*
 * A Door that is open exactly when Character.CanDive is false, meaning the character is at or
 * above the surface level.
 */
using UnityEngine;

public class Hatch : Door {
	
	protected override bool ShouldBeOpen()
	{
		return !Character.Instance.CanDive();
	}
	
}
