/*
 * Static helpers: a local-time timestamp string, and pinning a UI element's anchors to a world
 * point's viewport position on the main camera.
 */
using System;
using UnityEngine;

public class AppUtils
{
    public static string GenerateTimestamp()
    {
        return DateTime.Now.ToString("yyyyMMddHHmmssffff");
    }

    public static void AlignUIWithObject(Vector3 target, RectTransform rectTransform)
    {
        var anchorPos = Camera.main.WorldToViewportPoint(target);

        rectTransform.anchorMin = anchorPos;
        rectTransform.anchorMax = anchorPos;
    }
}
