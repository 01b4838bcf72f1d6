using System.Xml;

namespace Veldetix.Util.Formatting
{
    /// <summary>
    /// Summary description for Format.
    /// </summary>
    public class Format
    {

        /// <summary>
        /// Print out the file size in a more readable format
        /// </summary>
        public static string FormatDataSize(long dataSize)
        {
            string returnSize;
            // Values under 1024 are shown as whole bytes.
            if (dataSize < 1024)
            {
                returnSize = dataSize + " bytes";
            }
            else if (dataSize < 1000000)
            {
                // Kilobytes use 1024 as divisor but switch to megabytes at 1,000,000; e.g. 2048
                // gives "2.00 KB".
                returnSize = ((double)dataSize / 1024).ToString("F") + " KB";
            }
            else
            {
                // Megabytes divide by 1,000,000, e.g. 2500000 gives "2.50 MB".
                returnSize = ((double)dataSize / 1000000).ToString("F") + " MB";
            }
            return returnSize;
        }
    }
}
