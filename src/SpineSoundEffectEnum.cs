/// <summary>
/// Sound effects tied to Spine animations: roar, swing, step, hurt, death, shoot and cast.
/// </summary>
public enum SpineSoundEffectEnum
{
    ROAR,
    SWING,
    STEP,
    HURT,
    DEATH,
    SHOOT,
    CAST
}
