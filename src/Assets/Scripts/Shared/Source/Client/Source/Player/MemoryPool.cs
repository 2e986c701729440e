/*
 * Pool of reusable T instances. The constructor pre-creates count items. Get pops one under a
 * lock, or makes a new one when the stack is empty, and Free pushes an item back.
 */
using System.Collections.Generic;

public class MemoryPool<T>
    where T : new()
{
    private Stack<T> _items = new Stack<T>();
    private object _sync = new object();

    public MemoryPool(int count)
    {
        for(int i = 0; i < count; i++)
        {
            _items.Push(new T());
        }
    }

    public T Get()
    {
        lock(_sync)
        {
            if(_items.Count == 0)
            {
                return new T();
            }
            return _items.Pop();
        }
    }

    public void Free(T item)
    {
        lock(_sync)
        {
            _items.Push(item);
        }
    }
}
