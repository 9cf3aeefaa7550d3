/// <summary>
/// What pays for a revive: gold is charged, a video is free.
/// </summary>
public enum ReviveReason
{
    Gold,
    VideoAd,
}
