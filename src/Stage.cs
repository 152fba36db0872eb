/*
 * Holds one stage's main sprite and door sprites, with doors indexed by Direction value. Init must
 * run first; it caches the door objects and hides them all.
 */
using UnityEngine;

public class Stage : MonoBehaviour {

    public SpriteRenderer spriteMain;
    public SpriteRenderer[] spriteDoor;

    private GameObject myObject;
    private GameObject[] objDoor;

    public Sprite MainSprite
    {
        set { spriteMain.sprite = value; }
    }

    public bool IsActive
    {
        get { return this.myObject.activeSelf; }
        set { this.myObject.SetActive(value); }
    }

    public void Init()
    {
        myObject = gameObject;
        objDoor = new GameObject[spriteDoor.Length];
        for (int i = 0; i < objDoor.Length; i++)
        {
            objDoor[i] = spriteDoor[i].gameObject;
            objDoor[i].SetActive(false);
        }
    }

    /// <summary>
    /// Entry i sets door (Direction)i; the array must not be longer than spriteDoor.
    /// </summary>
    public void SetDoorActive(bool[] doorState)
    {
        for (int i = 0; i < doorState.Length; i++)
        {
            SetDoorActive((Direction)i, doorState[i]);
        }
    }

    public void SetDoorActive(Direction dir, bool isActive)
    {
        objDoor[(int)dir].SetActive(isActive);
    }

    /// <summary>
    /// Changes only the sprite and leaves the door's visibility unchanged.
    /// </summary>
    public void SetDoorSrite(Direction dir, Sprite sprite)
    {
        spriteDoor[(int)dir].sprite = sprite;
    }
}
