/*
 * Yields a list's items from last to first by index, lazily, reading Count once when iteration
 * begins.
 */
using System.Collections;
using System.Collections.Generic;

public static class IEnumerableExtensions
{
    public static IEnumerable<T> FastReverse<T>(this IList<T> items)
    {
        for (int i = items.Count - 1; i >= 0; i--)
        {
            yield return items[i];
        }
    }
}
