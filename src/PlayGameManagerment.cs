/*
 * Signs the local user in to the social platform on Start. leadeboard shows the Google Play Games
 * leaderboard when the user is authenticated and otherwise retries sign-in instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class PlayGameManagerment : MonoBehaviour
{ 
    // Start is called before the first frame update
    void Start()
    {
        SignIn();
    }

    void SignIn()
    {
        if (!Social.localUser.authenticated)
        {
            // The callback ignores the result; leadeboard checks authenticated again on its next
            // call.
            Social.localUser.Authenticate((bool success) => { });
        }
    }
    void Update()
    {
        
    }

    public void leadeboard()
    {
        if (Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
        else
        {
            SignIn();
        }
       
    }
}
