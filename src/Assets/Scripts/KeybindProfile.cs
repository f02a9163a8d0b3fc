/// <summary>
/// The gamepad layouts that InputManager reads.
/// </summary>
public enum KeybindProfile
{
    Win,
    Mac
}
