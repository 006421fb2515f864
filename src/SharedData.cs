/*
 * Holds one process-wide string-to-integer dictionary, which stays null until some code assigns
 * it.
 */
using System.Collections.Generic;

internal class SharedData
{
    internal static Dictionary<string, int> Lookup;
}
