// Stand-in for Google Play Games: activating the platform routes the engine's Social API to it;
// here the Social stand-in already is that service.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool Activated { get; private set; }
        public static void Activate() { Activated = true; }
    }
}
