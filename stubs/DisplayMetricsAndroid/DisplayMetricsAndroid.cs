// Stand-in for DisplayMetricsAndroid (global): this machine's screen, at the baseline density of 160 DPI.
using UnityEngine;

public static class DisplayMetricsAndroid
{
    public static int WidthPixels => Screen.width;
    public static int HeightPixels => Screen.height;
    public static float Density => DensityDPI / 160f;
    public static int DensityDPI => 160;
    public static float ScaledDensity => Density;
    public static float XDPI => DensityDPI;
    public static float YDPI => DensityDPI;
}
