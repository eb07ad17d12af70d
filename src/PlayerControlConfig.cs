using UnityEngine;

/// <summary>
/// Static settings shared by the UI controls and TouchUIManager, which polls them every frame.
/// </summary>
public class PlayerControlConfig
{
    public static float minAlpha = 0.6f;
    public static float maxAlpha = 1.0f;
    public static float minScale = 0.8f;
    public static float maxScale = 1.0f;

    public static float NotActivatedAlpha;
    public static float MinBrakeValue = 0.3f;

    public static PlayerControlMode playerControlMode;
    public static ConttrolDirection playerControlDirection;
    // rightControl puts the wheel on the left and the pedals on the right.
    public enum ConttrolDirection { leftControl, rightControl }
}
