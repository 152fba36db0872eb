// Stand-in for 2D Toolkit sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dClippedSprite). The
// sprite collections (art) are missing: a sprite holds its colour, sorting order, clip rect and the name
// or id it was set to; ids are handed out per name from one shared blank collection; bounds are empty.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    static readonly List<string> blankCollection = new List<string>();

    [SerializeField] Color _color = Color.white;
    [SerializeField] int renderLayer;
    [SerializeField] int _spriteId;

    public Color color { get { return _color; } set { _color = value; } }
    public int SortingOrder { get { return renderLayer; } set { renderLayer = value; } }

    public int GetSpriteIdByName(string name)
    {
        int id = blankCollection.IndexOf(name);
        if (id < 0)
        {
            id = blankCollection.Count;
            blankCollection.Add(name);
        }
        return id;
    }

    public bool SetSprite(string spriteName)
    {
        _spriteId = GetSpriteIdByName(spriteName);
        return true;
    }

    public void SetSprite(int newSpriteId)
    {
        _spriteId = newSpriteId;
    }

    public Bounds GetBounds()
    {
        return new Bounds();
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    [SerializeField] Rect _clipRect = new Rect(0, 0, 1, 1);

    public Rect ClipRect { get { return _clipRect; } set { _clipRect = value; } }
}
