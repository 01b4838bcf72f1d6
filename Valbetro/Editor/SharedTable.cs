/*
 * Holds one internal static Hashtable shared across the assembly, null until assigned.
 */
using System.Collections;

internal class SharedTable
{
  internal static Hashtable Entries;
}
