/*
 * Three rules for replacing an existing target; Always, first, is zero.
 */
namespace Veldetix.Util.IO
{
    public enum Overwrite
    {
        Always,
        Never,
        MoreRecentOnly
    }
}
