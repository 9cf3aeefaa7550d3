namespace Constants
{
    /// <summary>
    /// Steering scheme, saved under "control".
    /// </summary>
    public enum ControllType
    {
        KEYS,
        TILT,
    }

    /// <summary>
    /// Race camera preset, saved under "GameCameraSettings".
    /// </summary>
    public enum CameraType
    {
        NEAR,
        DEFAULT,
    }
}
