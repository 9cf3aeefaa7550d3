/// <summary>
/// The one kind of social player this enum lists, GooglePlay.
/// </summary>
public enum SocialPlayerType
{
    GooglePlay,
}
