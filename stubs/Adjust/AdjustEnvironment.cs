/*
 * Adjust SDK target environment: Sandbox for testing, Production for live tracking.
 */
namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    };
}
