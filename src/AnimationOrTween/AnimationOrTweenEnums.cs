/*
 * Tween playback settings: Reverse is -1 and Forward is 1, and DisableCondition uses the same
 * signed values.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
    }
}
