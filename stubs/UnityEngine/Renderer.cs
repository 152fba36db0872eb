// Stand-in for Renderer and SpriteRenderer: hold the sprite given; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
