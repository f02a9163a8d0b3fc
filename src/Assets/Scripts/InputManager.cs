/*
 * Maps controller reads to platform-specific input axis and button names. The Windows editor and
 * player use the Windows set, and every other platform uses the Mac set; the platform is checked
 * again on each call.
 */
using UnityEngine;

/// <summary>
/// Manages the gamepad settings for our game.  Please reuse this class in future games.
/// </summary>
public class InputManager {

    public static KeybindProfile Profile =>
        (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) ? KeybindProfile.Win : KeybindProfile.Mac;

    /// <summary>
    /// Raw axis values skip input smoothing, so the result jumps straight to the stick's position.
    /// </summary>
    public static float GetRightStickHorizontal() => Profile == KeybindProfile.Mac ? Input.GetAxisRaw("MacHorizontal") : Input.GetAxisRaw("WindowsHorizontal");

    public static float GetRightStickVertical() => Profile == KeybindProfile.Mac ? Input.GetAxisRaw("MacVertical") : Input.GetAxisRaw("WindowsVertical");

    /// <summary>
    /// GetButtonDown is true only during the frame the button goes down, so holding a button does
    /// not repeat.
    /// </summary>
    public static bool GetA() => Profile == KeybindProfile.Mac ? Input.GetButtonDown("MacA") : Input.GetButtonDown("WindowsA");

    public static bool GetB() => Profile == KeybindProfile.Mac ? Input.GetButtonDown("MacB") : Input.GetButtonDown("WindowsB");

    public static bool GetX() => Profile == KeybindProfile.Mac ? Input.GetButtonDown("MacX") : Input.GetButtonDown("WindowsX");

    public static bool GetY() => Profile == KeybindProfile.Mac ? Input.GetButtonDown("MacY") : Input.GetButtonDown("WindowsY");
}
