/*
 * Drives the game's Facebook connection through the Services object and checks what it leaves
 * behind: the button label, the player name in the UI and in Photon, the profile pictures,
 * PlayerPrefs flags, the posts the FB class records and the log. Each test first calls
 * StartSignedOut, which starts a fresh game, sets the account that sign-in will return, and steps
 * one frame before Services and its FacebookManager are looked up. Connect sends the button's
 * click message and steps again, so work started by the click has a frame to finish before the
 * asserts run.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class FacebookTests : GameTest
{
    private GameObject services;
    private FacebookManager facebook;

    /// <summary>
    /// The email can be overridden, and the last test passes an empty one to check that nothing is
    /// stored or posted. The Host.Step runs the scene's first frame before its components are read.
    /// </summary>
    private void StartSignedOut(string email = "sam@example.org")
    {
        StartGame();
        SceneBuilder.SetAccount("Sam", "Hoop", email);
        Host.Step();
        services = Host.Find("Services");
        facebook = services.GetComponent<FacebookManager>();
    }

    private void Connect()
    {
        services.SendMessage("OnFBButtonClick");
        Host.Step();
    }

    [Fact]
    public void ConnectNeedsInternetThenShowsTheAccount()
    {
        StartSignedOut();
        // With no network, the click shows the error panel and does not sign in. The second click,
        // made after reachability is restored, must then succeed on its own.
        Application.internetReachability = NetworkReachability.NotReachable;
        Connect();
        Assert.Equal("Oops! Something might be wrong with the Internet", GameManager._instance.errorLabel.text);
        Assert.True(GameManager._instance.errorPanel.activeSelf);
        Assert.False(FB.IsLoggedIn);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Connect();
        Assert.Equal("CONNECTED", facebook.fbButtonLabel.text);
        Assert.Equal("Sam Hoop", NetworkManager.instance.playerName.text);
        Assert.Equal("Sam Hoop", PhotonNetwork.playerName);
        Assert.True(facebook.fbPicture.activeSelf && facebook.inGameFbPic.activeSelf);
        // The account's image is the blank art (see the last test), so the texture and the file
        // saved under Pictures are both named blank.
        Assert.Equal("blank", facebook.profielPicMaterial.mainTexture.name);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Pictures", "blank.png")));
        Assert.Equal(1, PlayerPrefs.GetInt("BBFBInit"));
        Assert.Equal("School Yard Basketball 3D", FB.posts.Single()["name"]);
        Assert.Equal("sam@example.org", PlayerPrefs.GetString("USER_EMAIL"));
        // Because the email is new, a request is made to post it, and here the log shows that
        // request ending with a WWW Error line.
        Assert.Contains(log, line => line.StartsWith("WWW Error"));
    }

    [Fact]
    public void RememberedSignInInitialisesAtStart()
    {
        StartSignedOut();
        Assert.False(FB.IsLoggedIn);
        // The BBFBInit flag is read by the next start: at 1, the game signs in during startup
        // without any click.
        PlayerPrefs.SetInt("BBFBInit", 1);

        StartSignedOut();
        Assert.True(FB.IsLoggedIn);
        Assert.Equal("CONNECTED", facebook.fbButtonLabel.text);
    }

    [Fact]
    public void LogoutResetsNameAndPictures()
    {
        StartSignedOut();
        Connect();
        // Logout reverses Connect: the flag goes back to 0 so the next start stays signed out, and
        // both name fields fall back to Player.
        services.SendMessage("Logout");
        Host.Step();
        Assert.Equal("CONNECT", facebook.fbButtonLabel.text);
        Assert.Equal(0, PlayerPrefs.GetInt("BBFBInit"));
        Assert.False(facebook.fbPicture.activeSelf || facebook.inGameFbPic.activeSelf);
        Assert.Equal("Player", NetworkManager.instance.playerName.text);
        Assert.Equal("Player", PhotonNetwork.playerName);
    }

    [Fact]
    public void TrophyShareSignsInFirstAndDropsOnDecline()
    {
        StartSignedOut();
        // Only the next sign-in is declined. The first share is therefore dropped with no post
        // carrying a description, and the Connect that follows signs in normally.
        FB.declineNextLogin = true;
        facebook.ShareTrophy("Dunk", "Dunk ten times");
        Assert.False(FB.IsLoggedIn);
        Connect();
        Assert.DoesNotContain(FB.posts, post => post.ContainsKey("description"));

        facebook.ShareTrophy("Swish", "Swish five times");
        Assert.Equal("Sam Hoop accomplished the \"Swish\" mission in School Yard Basketball", FB.posts.Last()["name"]);
        Assert.Equal("Shared on Facebook", GameManager._instance.errorLabel.text);

        // Once signed out again, a share signs in first and then posts, because nothing is
        // declined this time.
        FB.LogOut();
        facebook.ShareTrophy("Dunk", "Dunk ten times");
        Assert.True(FB.IsLoggedIn);
        Assert.Equal("Sam Hoop accomplished the \"Dunk\" mission in School Yard Basketball", FB.posts.Last()["name"]);
    }

    [Fact]
    public void OpponentPictureShowsAndHides()
    {
        StartSignedOut();
        GameObject rival = SceneBuilder.Remote("Rival");
        // The RPC carries the picture as a file URI built from the blank art, so the loaded
        // opponent texture is named blank.
        rival.GetComponent<PhotonView>().RPC("SetOtherPlayerPicture", PhotonTargets.AllBuffered, new Uri(SceneBuilder.BlankArt).AbsoluteUri);
        Host.Step();
        Assert.True(facebook.otherFbPicture.activeSelf);
        Assert.Equal("blank", facebook.otherProfielPicMaterial.mainTexture.name);

        // DeactivatePicture hides the opponent's picture object again.
        facebook.DeactivatePicture();
        Assert.False(facebook.otherFbPicture.activeSelf);
    }

    [Fact]
    public void UserDetailsPostTheEmailOnlyWhenPresentAndNew()
    {
        StartSignedOut("");
        Connect();
        Assert.Equal("Sam Hoop", NetworkManager.instance.playerName.text);
        // The image URL still comes from the blank art even though no email was given.
        Assert.Equal(SceneBuilder.BlankArt, new Uri(Global.MY_IMAGE_URL).LocalPath);
        Assert.False(PlayerPrefs.HasKey("USER_EMAIL"));
        // With no email, no web request of any kind is logged.
        Assert.DoesNotContain(log, line => line.StartsWith("WWW"));

        // Connecting twice with the same email must log exactly one web request. By the second
        // sign-in, USER_EMAIL is already stored, so the post is not repeated.
        FB.LogOut();
        SceneBuilder.SetAccount("Sam", "Hoop", "sam@example.org");
        Connect();
        FB.LogOut();
        Connect();
        Assert.Single(log, line => line.StartsWith("WWW"));
    }
}
