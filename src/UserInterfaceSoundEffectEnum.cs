public enum UserInterfaceSoundEffectEnum
{
    UI_CLICK,
    UI_BATTLE_LOST,
    UI_BATTLE_WON,
    UI_LEVEL_UP
}
