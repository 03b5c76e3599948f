/*
 * Shows its GameObject only while the player is signed in to Play Games. Start checks once, and
 * OtherButtonManager calls UpdateLoginState again after a sign-in attempt.
 */
using UnityEngine;
using GooglePlayGames;

public class AutoActiveWithSocialLogin : MonoBehaviour
{
    void Start()
    {
        UpdateLoginState();
    }

    public void UpdateLoginState()
    {
        gameObject.SetActive(PlayGamesPlatform.Instance.IsAuthenticated());
    }
}
