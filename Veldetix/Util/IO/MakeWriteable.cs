/*
 * Four choices for a target's writeable state; Default, first, is zero.
 */
namespace Veldetix.Util.IO
{
    public enum MakeWriteable
    {
        Default,
        Unchanged,
        MakeReadonly,
        MakeWriteable
    }
}
