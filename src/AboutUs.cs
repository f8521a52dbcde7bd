/*
 * Opens external store and social pages from UI handlers and records rating state in encrypted
 * preferences. Instance handlers such as RateUs and OurGames forward to static helpers, which
 * append an identifier to a store URL prefix and pass the result to Application.OpenURL. The
 * social buttons open the fixed URL constants directly.
 */
using UnityEngine;
using TALVANIX;

public class AboutUs : MonoBehaviour
{
    public bool IsGameRated()
    {
        // RateUs writes a different key, so pressing it does not change what this returns.
        return EncryptedPrefs.GetBool("IsRated", false);
    }

    public virtual void RateUs()
    {
        OpenGamePage();

        // Save runs right away, so the flag is written before the app is left for the store.
        EncryptedPrefs.SetBool("IsRateUsButtonWasPressed", true);
        EncryptedPrefs.Save();
    }

    public void OurGames()
    {
        OpenCompanyPage();
    }

    public void OurFacebook()
    {
        Application.OpenURL(FB_URL);
    }

    public void OurTwitter()
    {
        Application.OpenURL(TW_URL);
    }

    public void OurVk()
    {
        Application.OpenURL(VK_URL);
    }

    public void NotOurVkGames()
    {
        Application.OpenURL(VKGAMES_URL);
    }

    public void OurGooglePlus()
    {
        Application.OpenURL(GP_URL);
    }

    public void OpenGamePage()
    {
        OpenBundlePage();
    }

    #region Help functions
    //////////////////////////////
    // OPEN URL
    //////////////////////////////
    public static void OpenBundlePage()
    {
        // Uses the running app's bundle identifier, so the page opened belongs to this game.
        OpenBundlePage(Application.bundleIdentifier);
    }

    public static void OpenCompanyPage()
    {
        OpenCompanyPage(Application.companyName);
    }

    public static void OpenCompanyPage(string companyId)
    {
        Application.OpenURL(ANDROID_DEV + Application.companyName);
    }

    public static void OpenBundlePage(string bundle)
    {
        // The bundle id is appended unescaped after the id= query prefix.
        Application.OpenURL(ANDROID_APP + bundle);
    }
    #endregion

    #region Constants

    public const string FB_URL = "https://www.facebook.com/profile.php?id=100000000000000";
    public const string TW_URL = "https://twitter.com/ExampleStudio";
    public const string VK_URL = "https://vk.com/examplestudio";
    public const string VKGAMES_URL = "https://vk.com/vkgames";
    public const string GP_URL = "https://plus.google.com/u/1/100000000000000000000/posts";

    private const string ANDROID_APP = "https://play.google.com/store/apps/details?id=";
    private const string ANDROID_DEV = "https://play.google.com/store/apps/developer?id=";
    private const string IOS_APP = "https://itunes.apple.com/app/id";
    private const string IOS_DEV = "https://itunes.apple.com/developer/id";
    #endregion
}
