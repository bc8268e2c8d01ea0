/*
 * Sets an int list's count in place, cutting items from the end or appending zeros.
 */
using System.Collections.Generic;

public static class ListExtensions
{
    public static void Resize(this List<int> list, int size)
    {
        if (list.Count > size)
            list.RemoveRange(size, list.Count - size);
        while (list.Count < size)
            list.Add(0);
    }
}
