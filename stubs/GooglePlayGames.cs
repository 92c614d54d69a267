// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): a sign-in service that
// cannot be reached here, so sign-in is always refused and no score is sent.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static void Activate()
        {
            Social.Active = new PlayGamesPlatform();
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Play Games sign-in refused: no service here");
            callback(false);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            callback(false);
        }

        public void ShowLeaderboardUI()
        {
        }

        public void ShowLeaderboardUI(string board)
        {
        }
    }
}
