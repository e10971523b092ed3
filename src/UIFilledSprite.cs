/*
 * Fixes the sprite's type to Filled, running in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIFilledSprite : UISprite {
	public override UISprite.Type type { get { return UISprite.Type.Filled; } }
}
