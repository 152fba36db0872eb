/*
 * Serializable record of one monster's health, name, gold dropped on death, and kind.
 */
using System;

[Serializable]
public class MonsterData
{
    public enum Type
    {
        Normal = 0,
        Mimic,
        Boss,
    };

    public LargeFloat maxHp;
    public LargeFloat hp;
    public string name;
    public LargeFloat goldAmout;
    public Type type;
}
