// Stand-in for the ex2D sprite plugin: the sprite's scale and width, its screen position and a
// sprite font's text, as plain values (nothing is drawn).
using UnityEngine;

public class exSprite : MonoBehaviour
{
	public Vector2 scale = new Vector2(1, 1);
	public float width;
}

public class exScreenPosition : MonoBehaviour
{
	public float x, y;
}

public class exSpriteFont : MonoBehaviour
{
	public string text = "";
}
