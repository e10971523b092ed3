/*
 * Reports Tiled as its type, overriding the Sliced type it inherits.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite {
	public override UISprite.Type type { get { return UISprite.Type.Tiled; } }
}
