/// <summary>
/// Enumerates four wall-jump phases: Regular, Sticky, PreJump and Jump.
/// </summary>
public enum WallJumpState
{
    Regular,
    Sticky,
    PreJump,
    Jump
}
