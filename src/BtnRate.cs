/*
 * Shows a native Android dialog asking the player to rate the game, with three buttons wired to
 * RateNow, NoThanks and Later. The first two store rated = 1 in PlayerPrefs. RateNow also opens
 * the market page for this app's own identifier.
 */
using BravoMex.AndroidGoodies;
using UnityEngine;

public class BtnRate : MonoBehaviour
{
    public void RateThisGame()
    {
        ShowNativeMessage(@"If you enjoy using this game, would you mind taking a moment to rate it? it won't take more than a minute. Thank you for your support!");
    }

    public void ShowNativeMessage(string message)
    {
        // An empty message falls back to a generic text; a null message is passed through
        // unchanged.
        if (message == string.Empty)
        {
            message = @"If you enjoy using this app, would you mind taking a moment to rate it? it won't take more than a minute. Thank you for your support!";
        }
        Debug.Log("native message");
        AGAlertDialog.ShowMessageDialog(
            "Rate this game",
            message,
            "RATE NOW", RateNow,
            "NO, THANKS", NoThanks,
            "LATER", Later);
    }

    public void RateNow()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
        PlayerPrefs.SetInt("rated", 1);
    }

    public void NoThanks()
    {
        PlayerPrefs.SetInt("rated", 1);
    }

    public void Later()
    {
        Debug.Log("later");
    }
}
