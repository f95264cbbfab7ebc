/*
 * A Door2 that stays open whenever depth is exactly 0, never pauses the character and never
 * touches the shared animation flag.
 */
using UnityEngine;

public class Hatch2 : Door2 {
	
	override protected bool SetStaticVariable {
		get{
			return false;
		}
	}

	protected override bool ShouldBeOpen()
	{
		return Environment.Instance.Depth == 0;
	}
}
