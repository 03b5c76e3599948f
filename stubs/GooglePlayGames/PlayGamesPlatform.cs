// Stand-in for the Google Play Games sign-in SDK (GooglePlayGames, GooglePlayGames.BasicApi): the
// local player's sign-in state. IsAuthenticated() is false until the player signs in through
// Authenticate (called by AlsaVo.User.SyncGooglePlayGame), then true; Reset() puts the platform
// back to signed out.
using System;

namespace GooglePlayGames.BasicApi
{
    // Result of a sign-in attempt, passed to PlayGamesPlatform.Authenticate's callback.
    public enum SignInStatus
    {
        Success
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        private bool authenticated;

        public bool IsAuthenticated()
        {
            return authenticated;
        }

        // Signs the local player in; there is no account service here, so the sign-in succeeds.
        public void Authenticate(Action<SignInStatus> callback)
        {
            authenticated = true;
            callback?.Invoke(SignInStatus.Success);
        }

        public static void Reset()
        {
            instance = null;
        }
    }
}
