/// <summary>
/// Lists the two tutorial pointer kinds, ARROW and DRAG.
/// </summary>
public enum TutorialPointer
{
    ARROW,
    DRAG
}
