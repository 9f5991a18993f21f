/*
 * Adjust SDK log verbosity, numbered from Verbose at 1 to Assert at 6.
 */
namespace com.adjust.sdk
{
    public enum AdjustLogLevel
    {
        Verbose = 1,
        Debug = 2,
        Info = 3,
        Warn = 4,
        Error = 5,
        Assert = 6,
    };
}
