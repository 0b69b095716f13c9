/*
 * Keeps a UI sprite at a target size. After each sprite change, it resets the sprite to its
 * pixel-perfect scale, then replaces the local scale with size, either exactly or fitted with the
 * aspect kept. SetSprite reruns Init when needed, so it works before Awake.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class SpriteResizer : MonoBehaviour
{
	public bool isAspect = true;
	public Vector2 size = Vector2.one;
	public bool scaleDownOnly = false; // sizeを超えたら縮小して描画するだけにする

	UISprite _sprite;
	Transform _transform;
	Vector3 _fixedScale;

	void Awake ()
	{
		Init ();
	}

	void Init ()
	{
		_sprite = GetComponent <UISprite> ();
		_transform = transform;
		_fixedScale = Vector3.zero;
	}

	public void SetSprite (string spriteName)
	{
		if (_sprite == null) {
			Init ();
		}

		_sprite.spriteName = spriteName;
		Resize ();
	}

	public void SetDepth (int depth)
	{
		_sprite.depth = depth;
	}

	public void MakePixelPerfect ()
	{
		_sprite.MakePixelPerfect ();
	}

	public void Resize (Vector2 _size)
	{
		this.size = _size;
		Resize ();
	}

	void Resize ()
	{
		// Each resize starts from the image's native scale rather than the previous result.
		_sprite.MakePixelPerfect ();
		Vector2 originalScale = new Vector2 (_transform.localScale.x, _transform.localScale.y);
		_fixedScale = originalScale;

		// With scaleDownOnly set, the scale changes only when the native scale exceeds size on
		// either axis. Otherwise it always changes, and may enlarge.
		if (scaleDownOnly && (originalScale.x > size.x || originalScale.y > size.y) || !scaleDownOnly) {
			if (isAspect) {
				_fixedScale = Resizer.ResizeAspect (originalScale, size);
			} else {
				_fixedScale = size;
			}

		}
		_transform.localScale = _fixedScale;
	}

	public void SetColor (Color color)
	{
		_sprite.color = color;
	}

	public void SetAtlas (UIAtlas atlas)
	{
		_sprite.atlas = atlas;
	}

	public string SpriteName {
		get {
			return _sprite.spriteName;
		}
	}
}
