using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Hierarchy searches, index, text and clock helpers.
/// </summary>
public static class Utils
{
    /// <summary>
    /// The first descendant with the name, searched breadth first (nearest level first); null
    /// when there is none. The parent itself is not a candidate.
    /// </summary>
    public static Transform FindDeepChild(Transform parent, string name)
    {
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            Transform current = queue.Dequeue();
            for (int i = 0; i < current.childCount; i++)
            {
                Transform child = current.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                queue.Enqueue(child);
            }
        }
        return null;
    }

    /// <summary>
    /// Walks up from the object itself to the first one carrying the tag; null when none does.
    /// </summary>
    public static GameObject FindSpecialParentTag(GameObject child, string tag)
    {
        Transform current = child == null ? null : child.transform;
        while (current != null)
        {
            if (current.tag == tag)
            {
                return current.gameObject;
            }
            current = current.parent;
        }
        return null;
    }

    /// <summary>
    /// Every object carrying the tag in the root's hierarchy, the root included, depth first.
    /// </summary>
    public static List<GameObject> FindGameObjectsWithTag(GameObject root, string tag)
    {
        List<GameObject> found = new List<GameObject>();
        AddTagged(root.transform, tag, found);
        return found;
    }

    static void AddTagged(Transform current, string tag, List<GameObject> found)
    {
        if (current.tag == tag)
        {
            found.Add(current.gameObject);
        }
        for (int i = 0; i < current.childCount; i++)
        {
            AddTagged(current.GetChild(i), tag, found);
        }
    }

    public static int GetCurrentDayOfYear()
    {
        return DateTime.Now.DayOfYear;
    }

    /// <summary>
    /// The index wrapped into 0..count-1, e.g. (7, 5) gives 2 and (-1, 5) gives 4.
    /// </summary>
    public static int GetWrapIndex(int index, int count)
    {
        return (index % count + count) % count;
    }

    /// <summary>
    /// Splits a name at its word starts: "MainBaseDefense1" gives "Main Base Defense 1". An
    /// upper-case letter starts a word after a lower-case letter, or before a lower-case one;
    /// digits start a word after a lower-case letter; runs like "M4A1" or "KSG" stay whole.
    /// </summary>
    public static string InsertSpaceBeettweenUpperOrNumber(string s)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (i > 0 && s[i - 1] != ' ')
            {
                char prev = s[i - 1];
                bool nextLower = i + 1 < s.Length && char.IsLower(s[i + 1]);
                bool upperStart = char.IsUpper(c) && (char.IsLower(prev) || nextLower);
                bool digitStart = char.IsDigit(c) && char.IsLower(prev);
                if (upperStart || digitStart)
                {
                    sb.Append(' ');
                }
            }
            sb.Append(c);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Seconds since 1970-01-01 UTC.
    /// </summary>
    public static int GetSecondSineEpoch()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// The number with leading zeros up to the digit count, e.g. (5, 2) gives "05".
    /// </summary>
    public static string PaddingZero(int value, int digits)
    {
        return value.ToString("D" + digits, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Thousands separated by commas, e.g. 12345678 gives "12,345,678".
    /// </summary>
    public static string ToCommaSeperate(long value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }
}
