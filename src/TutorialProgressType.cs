/// <summary>
/// Lists three kinds of tutorial progress: buff obtained, warrior moved, special used.
/// </summary>
public enum TutorialProgressType
{
    BUFF_OBTAINED,
    WARRIOR_MOVED,
    SPECIAL_USED
}
