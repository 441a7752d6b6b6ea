// Stand-in for Google Play Games: Activate makes it the active Social platform. It keeps reported scores
// and achievement progress in memory and answers the callbacks; nothing is sent.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : LocalSocialPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        public static void Activate() { Social.Active = Instance; }
    }
}
