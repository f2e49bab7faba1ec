// Stand-in for the Flurry analytics plug-in: each event is printed with its parameters instead of
// being sent.
using System;
using System.Collections;
using System.Collections.Generic;

public static class Flurry
{
    /// <summary>Prints "Flurry: EVENT {key=value, ...}", keys in order.</summary>
    public static void DoEvent(string eventName, Hashtable parameters)
    {
        var pairs = new List<string>();
        if (parameters != null)
            foreach (DictionaryEntry e in parameters) pairs.Add(e.Key + "=" + e.Value);
        pairs.Sort(StringComparer.Ordinal);
        string line = eventName + " {" + string.Join(", ", pairs) + "}";
        Console.WriteLine("Flurry: " + line);
    }
}
