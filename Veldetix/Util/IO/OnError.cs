/*
 * Three ways to handle an error: prompt, continue, or throw; Prompt is zero.
 */
namespace Veldetix.Util.IO
{
    public enum OnError
    {
        Prompt,
        IgnoreAndContinue,
        ThrowException
    }

}
