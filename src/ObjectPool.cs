/*
 * Keeps reusable reference-type objects on a stack so callers take them with Pop and hand them
 * back with Push. The pool can be filled up front by a factory delegate, seeded from an array, or
 * started empty. The count field never decreases.
 */
using System.Collections;
using System.Collections.Generic;

public class ObjectPool<T> where T : class
{
    public delegate T CreateFunc();
    public delegate void LifeEndFunc(T obj);

    /// <summary>
    /// Number of objects the pool accounts for, including those handed out; Pop does not lower it.
    /// </summary>
    int count;
    CreateFunc createFunc;
    bool autoResizing;
    Stack<T> objects;


    public ObjectPool(int count, CreateFunc createFunc, bool autoResizing = false)
    {
        this.count = count;
        this.createFunc = createFunc;
        this.autoResizing = autoResizing;

        objects = new Stack<T>(this.count);

        if (createFunc != null)
        {
            Allocate();
        }
    }

    public ObjectPool(T[] objs)
    {
        this.count = (short)objs.Length;
        this.createFunc = null;
        this.autoResizing = false;

        objects = new Stack<T>(this.count);

        foreach (T obj in objs)
        {
            objects.Push(obj);
        }
    }

    public ObjectPool(int count)
    {
        this.count = count;
        this.createFunc = null;
        this.autoResizing = false;

        objects = new Stack<T>(this.count);
    }

    public int Count
    {
        get { return this.count; }
    }

    void Allocate()
    {
        for (int i = 0; i < count; i++)
        {
            objects.Push(createFunc());
        }
    }

    /// <summary>
    /// When the stack is empty, returns null unless autoResizing is on. In that case it creates one
    /// more object and raises count, so a pool of 2 with both objects out grows to 3.
    /// </summary>
    public T Pop()
    {
        if (objects.Count > 0)
        {
            return objects.Pop();
        }
        else
        {
            if (autoResizing == false)
            {
                return null;
            }

            count++;
            return createFunc();
        }
    }

    public void Push(T obj)
    {
        // Once the stack already holds count items, a returned object is an extra one, so count
        // grows to keep accounting for it.
        if (objects.Count >= count)
        {
            count++;
        }

        objects.Push(obj);
    }

    public T[] GetArray()
    {
        return objects.ToArray();
    }
};
