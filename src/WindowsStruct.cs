/*
 * Serializable pair linking a WindowType to its UIWindow.
 */
using System;

[Serializable]
public struct WindowsStruct
{
    public WindowType WindowType;
    public UIWindow Window;
}
