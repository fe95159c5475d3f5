/*
 * Shuffles a list in place by repeatedly drawing a random remaining element into a temporary list
 * and then moving them all back. One shared generator serves every call and can be replaced by a
 * seeded one.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// List shuffle extension with an optional seeded version.
/// </summary>
public static class ListShufflerExtensionMethods
{
    private static Random _rnd = new Random();

    /// <summary>
    /// Replaces the shared generator, so later shuffles of any list type repeat the same order for
    /// the same seed.
    /// </summary>
    public static void SetSeed(int seed)
    {
        _rnd = new Random(seed);
    }

    /// <summary>
    /// For [a,b,c], draws of 1, 0, 0 give b, a, c. A count of zero or less, or an empty list,
    /// leaves the list unchanged.
    /// </summary>
    public static void Shuffle<T>(this List<T> listToShuffle, int numberOfTimesToShuffle = 1)
    {
        var results = new List<T>();
        for (var i = 0; i < numberOfTimesToShuffle; i++)
        {
            while (listToShuffle.Count > 0)
            {
                var ndx = _rnd.Next(listToShuffle.Count);
                results.Add(listToShuffle[ndx]);
                listToShuffle.RemoveAt(ndx);
            }

            listToShuffle.AddRange(results);
            results.Clear();
        }
    }
}
