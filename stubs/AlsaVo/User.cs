// Stand-in for the maker's SDK (AlsaVo): the user's language and social account. language is the
// name of the language the texts are shown in (defaults to the device language's name).
// SyncGooglePlayGame signs the local player in on the sign-in stand-in (PlayGamesPlatform) and
// calls back with the result; ShowLeaderboard and ShowAchievements print to standard output what
// would be shown, or that the player is not signed in.
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace AlsaVo
{
    public static class User
    {
        public static string language = Application.systemLanguage.ToString();

        public static void SyncGooglePlayGame(Action<bool> callback)
        {
            PlayGamesPlatform.Instance.Authenticate(status =>
            {
                bool success = status == SignInStatus.Success;
                Console.WriteLine("User: social sign-in " + (success ? "succeeded" : "failed (" + status + ")"));
                callback?.Invoke(success);
            });
        }

        public static void ShowLeaderboard()
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                Console.WriteLine("User: leaderboard not shown: not signed in");
                return;
            }
            Console.WriteLine("User: showing the leaderboard");
        }

        public static void ShowAchievements()
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                Console.WriteLine("User: achievements not shown: not signed in");
                return;
            }
            Console.WriteLine("User: showing the achievements");
        }
    }
}
