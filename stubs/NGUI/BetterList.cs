// Stand-in for NGUI's BetterList: a list whose buffer and size are open, only the members the
// game's scripts call.
using System;

public class BetterList<T>
{
    public T[] buffer;
    public int size;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length) Array.Resize(ref buffer, Math.Max(size * 2, 32));
        buffer[size++] = item;
    }

    public bool Remove(T item)
    {
        int i = buffer == null ? -1 : Array.IndexOf(buffer, item, 0, size);
        if (i < 0) return false;
        Array.Copy(buffer, i + 1, buffer, i, --size - i);
        buffer[size] = default(T);
        return true;
    }

    public void Clear() { size = 0; }

    public T[] ToArray() { return buffer == null ? new T[0] : buffer[..size]; }
}
