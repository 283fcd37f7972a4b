// Stand-in for the MTA analytics SDK: each event is printed as one line instead of being sent.
using System;
using System.Collections.Generic;
using System.Text;

public static class MtaService
{
    /// <summary>
    /// Prints "MTA name k1=v1 k2=v2 ..." with the pairs in dictionary order.
    /// </summary>
    public static void TrackCustomKVEvent(string name, Dictionary<string, string> dict)
    {
        StringBuilder line = new StringBuilder("MTA ").Append(name);
        foreach (KeyValuePair<string, string> kv in dict)
        {
            line.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
        }
        Console.Out.WriteLine(line.ToString());
    }
}
