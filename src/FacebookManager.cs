/*
 * Wraps the Facebook Unity SDK for the game: initialising it, logging in with read permissions,
 * fetching the player's profile and permissions, and posting to the feed. Control runs from
 * FB.Init to OnInitComplete, then either to Login and OnLoginComplete or straight to
 * GetUserDetails, whose two Graph requests answer separately in OnGetPermission and OnUserDetail.
 * OnUserDetail fills the shared user field, renames the Photon player, shows and downloads the
 * profile picture, and replays a trophy share queued while logged out. The PlayerPrefs flag
 * "BBFBInit" is set to 1 once details arrive and back to 0 on logout, and Start re-initialises
 * automatically only when it is 1. Static events tell other components about login, logout and
 * fetched details.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using Facebook;
using Facebook.Unity;

/// <summary>
/// Value holder for the fields parsed from the Graph "me" response; a copy is replaced wholesale on
/// each fetch.
/// </summary>
public struct FacebookUser
{
    private string _id;
    private string _email;
    private string _name;
    private string _firstName;
    private string _lastName;
    private string _profilePictureLink;
    private string _profilePictureOfflinePath;

    /// <summary>
    /// As a struct, a bare new FacebookUser() uses the default struct value with all-null fields,
    /// not these empty-string defaults; only calls that pass at least one argument use them.
    /// </summary>
    public FacebookUser(string id = "", string email = "", string name = "", string firstName = "", string lastName = "", string profilePictureLink = "", string profilePictureOfflinePath = "")
    {
        _id = id;
        _email = email;
        _name = name;
        _firstName = firstName;
        _lastName = lastName;
        _profilePictureLink = profilePictureLink;
        _profilePictureOfflinePath = profilePictureOfflinePath;
    }

    #region public properties

    public string id
    {
        get { return _id; }
        set { _id = value; }
    }

    public string email
    {
        get { return _email; }
        set { _email = value; }
    }

    public string name
    {
        get { return _name; }
        set { _name = value; }
    }

    public string firstName
    {
        get { return _firstName; }
        set { _firstName = value; }
    }

    public string lastName
    {
        get { return _lastName; }
        set { _lastName = value; }
    }

    public string profilePictureLink
    {
        get { return _profilePictureLink; }
        set { _profilePictureLink = value; }
    }

    public string profilePictureOfflinePath
    {
        get { return _profilePictureOfflinePath; }
        set { _profilePictureOfflinePath = value; }
    }

    #endregion
}

/// <summary>
/// Permission flags parsed from the "me/permissions" response; every flag is false until
/// ParseUserPermission sets it.
/// </summary>
public struct UserPermissions
{
    private bool _installed;
    private bool _basicInfo;
    private bool _email;
    private bool _publishActions;
    private bool _userFriends;

    public bool installed
    {
        get { return _installed; }
        set { _installed = value; }
    }

    public bool basicInfo
    {
        get { return _basicInfo; }
        set { _basicInfo = value; }
    }

    public bool email
    {
        get { return _email; }
        set { _email = value; }
    }

    public bool publishActions
    {
        get { return _publishActions; }
        set { _publishActions = value; }
    }

    public bool userFriends
    {
        get { return _userFriends; }
        set { _userFriends = value; }
    }
}

/// <summary>
/// Needs its inspector references (pictures, label, materials) assigned in the scene, because the
/// callbacks use them without null checks.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    public GameObject fbPicture;
    public GameObject inGameFbPic;
    public UILabel fbButtonLabel;
    public Material profielPicMaterial;
    public GameObject otherFbPicture;
    public Material otherProfielPicMaterial;
    /// <summary>
    /// Replaced in OnUserDetail; ShareTrophy builds its text from user.name, so before details
    /// arrive that name is null.
    /// </summary>
    private FacebookUser user;
    private UserPermissions userPermissions;

    public delegate void OnFacebookLogin();
    /// <summary>
    /// Static events, so listeners subscribe without a reference to this component; each one is
    /// raised only through the null-checking Fire methods below.
    /// </summary>
    public static event OnFacebookLogin onFacebookLogin;

    public delegate void OnFacebookLogout();
    public static event OnFacebookLogout onFacebookLogout;

    public delegate void OnFacebookUserAllDetailsAquired();
    public static event OnFacebookUserAllDetailsAquired onFacebookUserAllDetailsAquired;

    public string facebookLoginPermission = "email";

    /// <summary>
    /// Set when ShareTrophy is called while logged out; cleared on a failed or declined login, or
    /// when OnUserDetail replays the share.
    /// </summary>
    private bool shareTrophy = false;

    /// <summary>
    /// Arguments of the pending trophy share, kept until OnUserDetail passes them back to
    /// ShareTrophy.
    /// </summary>
    private string toname;
    private string todesc ;

    /// <summary>
    /// Feed fields filled by ShareTrophy and read by CallFBFeed.
    /// </summary>
    private string FeedToId = string.Empty;
    private  string FeedLinkName = string.Empty; 
    private  string FeedLinkCaption = string.Empty;
    private  string FeedLinkDescription = string.Empty;
    private  System.Uri FeedLink; 
    private  System.Uri FeedPicture;
    private  string FeedMediaSource = string.Empty;
    private  string FeedActionName = string.Empty;
    private  string FeedActionLink = string.Empty;
    private  string FeedReference = string.Empty;
    private  bool IncludeFeedProperties = false;
    private Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();

    public string FriendSelectorTitle = string.Empty;
    public string FriendSelectorMessage = "Derp";
    public string FriendSelectorFilters = "[\"all\",\"app_users\",\"app_non_users\"]";
    public string FriendSelectorData = "{}";
    public string FriendSelectorExcludeIds = string.Empty;
    public string FriendSelectorMax = string.Empty;

    public bool isUnityDefaultGUI = true;
    /// <summary>
    /// Gates Log and LogError only; direct Debug.Log calls in this class print regardless.
    /// </summary>
    public bool isDebug = true;


    #region Override functions
    void Awake ()
    {
        user = new FacebookUser ();
        // Seeds the flag at 0 on first launch so Start does not auto-initialise until one fetch of
        // user details has succeeded.
        if (!PlayerPrefs.HasKey ("BBFBInit")) {
            PlayerPrefs.SetInt ("BBFBInit",0);
        }
    }

    void Start ()
    {
        // 1 is written by OnUserDetail and reset to 0 by CheckForFireLogoutDelegate, so only a
        // player who stayed connected gets the silent re-init.
        if (PlayerPrefs.GetInt("BBFBInit") == 1)
          InitialiseFacebook ();
    }
    #endregion

    #region UnityDefaultGUI functions
    void OnFBButtonClick ()
    {
        // With no network only an error is shown; when already logged in the click does nothing.
        if (Application.internetReachability == NetworkReachability.NotReachable) 
        {
            Global.GAME_MANAGER.ShowErrorMessage ("Oops! Something might be wrong with the Internet",false,false);  
        }
        else
        {
            if (!FB.IsLoggedIn) 
            {
                 // Init leads to Login in OnInitComplete when there is no existing session.
                 InitialiseFacebook ();
            } 
         }
    }
    #endregion

    public void DeactivatePicture ()
    {
        otherFbPicture.SetActive (false);
    }

    #region Native Functions
    private void InitialiseFacebook ()
    {
        // OnHideUnity is the SDK's hide callback; all login decisions are made in OnInitComplete.
        FB.Init (OnInitComplete, OnHideUnity, null);
    }

    private void Login ()
    {
        Debug.Log ("login per");
        // Read permissions only; the feed share goes through a dialog in CallFBFeed.
        List<string> permissions = new List<string> ();
        permissions.Add ("public_profile");
        permissions.Add ("email");
        FB.LogInWithReadPermissions (permissions, OnLoginComplete);
    }

    private void Logout ()
    {
        FB.LogOut ();
        // FB.IsLoggedIn is polled every frame by the coroutine, and the UI is reset only after it
        // turns false.
        StartCoroutine (CheckForFireLogoutDelegate ());
    }

    private void CallGetAuthResponse ()
    {
    }

    private void GetUserDetails ()
    {
        // Both requests are sent at once and their callbacks arrive independently, so OnUserDetail
        // never waits for the permissions.
        GetUserPermissions ();
        GetMe ();
    }

    private void GetMe ()
    {
        Debug.Log ("Error-GetMe");
        // Requesting "picture" returns it nested as picture.data.url, which ParseUserDetails
        // unwraps.
        FB.API ("me?fields=id,email,name,first_name,last_name,picture", Facebook.Unity.HttpMethod.GET, OnUserDetail);
        Debug.Log ("Error-GetMe-2");
    }

    private void GetUserPermissions ()
    {
        Debug.Log ("Error-GetUserPermissions");
        FB.API ("me/permissions", Facebook.Unity.HttpMethod.GET, OnGetPermission);
        Debug.Log ("Error-GetUserPermissions-2");
    }

    /// <summary>
    /// A null Error counts as success; otherwise the error goes through LogError, which prints only
    /// when isDebug is set.
    /// </summary>
    private bool CheckFBResult (ILoginResult result)
    {
        Debug.Log("did get error check result  ??  = " + result.Error);
        if (result.Error == null) {
            return true;
        } else {
            LogError (result.Error);
            return false;
        }
    }

    /// <summary>
    /// Same check for Graph API results, which are a different result interface from login results.
    /// </summary>
    private bool CheckFBResult (IGraphResult result)
    {
        Debug.Log("did get error check result  ??  = " + result.Error);
        if (result.Error == null) {
            return true;
        } else {
            LogError (result.Error);
            return false;
        }
    }

    private FacebookUser ParseUserDetails (string json)
    {
        FacebookUser user = new FacebookUser ();
        Debug.Log("json = " + json);
        
        // MiniJSON yields nested Dictionary<string, object> and List<object> values; the "as" cast
        // gives null when the top level is not a JSON object.
        Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize (json) as Dictionary<string, object>;
        
        {
            // id, name, first_name and last_name are indexed directly, so each must be in the
            // response or a KeyNotFoundException is thrown; email alone is optional and becomes
            // null.
            user.id = dict ["id"].ToString ();
            user.email = dict.ContainsKey ("email") ? dict ["email"].ToString () : null;
            user.name = dict ["name"].ToString ();
            user.firstName = dict ["first_name"].ToString ();
            user.lastName = dict ["last_name"].ToString ();
            // Name and email go to the studio server only when the email differs from the one
            // stored under "USER_EMAIL"; it is stored before the request finishes, so the same
            // email is not sent again even if that request fails.
            if(user.email != null && user.email != PlayerPrefs.GetString("USER_EMAIL"))
            {
                string url = "https://api.studio.example/iphone-api/";
                WWWForm form = new WWWForm();
                form.AddField("user",user.name);
                form.AddField ("email",user.email);
                PlayerPrefs.SetString("USER_EMAIL",user.email);
                // Create a download object
                WWW www = new WWW(url, form);
                
                // Wait until the download is done
                StartCoroutine(WaitForRequest(www));
            }
            if (dict.ContainsKey ("picture")) {
                // Expected shape is {"picture":{"data":{"url":...}}}; when "picture" is absent the
                // link stays at the struct default.
                Dictionary<string, object> picture = (Dictionary<string, object>)(dict ["picture"] as Dictionary<string, object>) ["data"];
                user.profilePictureLink = picture ["url"].ToString ();
            }

        }
        return user;
    }
    /// <summary>
    /// Only logs the server's reply or error; nothing else uses the result.
    /// </summary>
    IEnumerator WaitForRequest(WWW www)
    {
        yield return www;        // check for errors
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.data);
           } else {
            Debug.Log("WWW Error: "+ www.error);  
        }  
    }

    private UserPermissions ParseUserPermission (string json)
    {
        UserPermissions userPermissions = new UserPermissions ();

        Dictionary <string, object> dict = Facebook.MiniJSON.Json.Deserialize (json) as Dictionary<string, object>;
        // No "data" key or an empty list leaves every flag false.
        if (dict.ContainsKey ("data")) {
            List<object> data = dict ["data"] as List<object>;
            if (data.Count > 0) {
                // Only the first entry is read, and each of its keys is matched as a permission
                // name; a flag is true only when its value prints as "1", and unknown keys are
                // ignored.
                Dictionary<string, object> entry = data [0] as Dictionary<string, object>;
                foreach (KeyValuePair<string, object> pair in entry) {
                    switch (pair.Key) {
                    case "installed":
                        userPermissions.installed = pair.Value.ToString () == "1";
                        break;
                    case "basic_info":
                        userPermissions.basicInfo = pair.Value.ToString () == "1";
                        break;
                    case "email":
                        userPermissions.email = pair.Value.ToString () == "1";
                        break;
                    case "publish_actions":
                        userPermissions.publishActions = pair.Value.ToString () == "1";
                        break;
                    case "user_friends":
                        userPermissions.userFriends = pair.Value.ToString () == "1";
                        break;
                    default:
                        break;
                    }
                }
            }
        }

        return userPermissions;
    }
    #endregion

    #region FireEvents

    /// <summary>
    /// Invocation is guarded because an event with no subscribers is null.
    /// </summary>
    private void FireOnFacebookLoginEnvent ()
    {
        Log ("NativUnity(FireOnFacebookLoginEnvent) : OnFacebookLogin Fired");
        if (onFacebookLogin != null) {
            onFacebookLogin ();
        }
    }

    private void FireUserAllDetailAquiredEvent ()
    {
        Log ("NativUnity(FireUserAllDetailAquiredEvent) : OnFacebookUserAllDetailsAquired Fired");
        if (onFacebookUserAllDetailsAquired != null) {
            onFacebookUserAllDetailsAquired ();
        }

    }

    private void FireOnFacebookLogoutEvent ()
    {
        Log ("NativUnity(FireOnFacebookLogoutEvent) : OnFacebookLogout Fired");
        if (onFacebookLogout != null) {
            onFacebookLogout ();
        }
    }
    #endregion

    #region Debugs

    private void Log (string message)
    {
        if (isDebug)
            Debug.Log (message);
    }

    private void LogError (string message)
    {
        if (isDebug)
            Debug.LogError (message);
    }

    private void DebugResponse (string url)
    {
        StartCoroutine (DebugFBJsonResponse (url));
    }

    /// <summary>
    /// Gives up once accumulated frame time reaches 10 seconds, about 600 frames at 60 fps, then
    /// logs an error if the request is unfinished or failed; otherwise it dumps the parsed JSON.
    /// </summary>
    private IEnumerator DebugFBJsonResponse (string url)
    {
        WWW www = new WWW (url);
        float elapsedTime = 0.0f;

        while (!www.isDone) {
            elapsedTime += Time.deltaTime;

            if (elapsedTime >= 10f) {
                break;
            }

            yield return null;
        }

        if (!www.isDone || !string.IsNullOrEmpty (www.error)) {
            Debug.LogError (string.Format ("Fail Whale!\n{0}", www.error));
            yield break;
        }

        string response = www.text;
        Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize (response) as Dictionary<string, object>;
        Prime31.Utils.logObject (dict);
    }
    #endregion

    #region Delegates
    /// <summary>
    /// Resets the button label, hides both pictures, sets the local and Photon player name back to
    /// "Player" and stores 0 so the next launch does not auto-initialise, then fires the logout
    /// event.
    /// </summary>
    IEnumerator CheckForFireLogoutDelegate ()
    {
        while (FB.IsLoggedIn) {
            yield return null;
        }
        fbButtonLabel.text = "CONNECT";
        PlayerPrefs.SetInt ("BBFBInit",0);
        fbPicture.SetActive (false);
        inGameFbPic.SetActive (false);
        NetworkManager.instance.playerName.text = "Player";
        PhotonNetwork.playerName = NetworkManager.instance.playerName.text;
        FireOnFacebookLogoutEvent ();
    }

    /// <summary>
    /// Runs once FB.Init completes; every path ends either in fetching details or in the login
    /// dialog.
    /// </summary>
    private void OnInitComplete ()
    {
        Log ("Facebook Initialised Successfully : " + FB.IsLoggedIn);
        // An existing session skips the login dialog, so the label and the login event are set
        // here as OnLoginComplete does.
        if (FB.IsLoggedIn) {
            fbButtonLabel.text = "CONNECTED";
            FireOnFacebookLoginEnvent ();
            GetUserDetails ();
        }
        else
            Login ();
     }

    private void OnHideUnity (bool isGameShown)
    {
        Debug.Log ("Is game shown: " + isGameShown);
    }

    /// <summary>
    /// A login error, or a result with no error but no session such as a cancelled dialog, drops
    /// any pending trophy share so it is not posted on some later login.
    /// </summary>
    private void OnLoginComplete (ILoginResult result)
    {
        if (CheckFBResult (result)) 
        {
            if (FB.IsLoggedIn)
            {
                fbButtonLabel.text = "CONNECTED";
                FireOnFacebookLoginEnvent ();
                GetUserDetails ();
                Debug.Log("Facebook locked In.");
            } 
            else 
            {
                if(shareTrophy)
                {
                    shareTrophy = false;
                }
             }
        }
        else
            shareTrophy = false;
    }
    /// <summary>
    /// Logs the raw result on success only.
    /// </summary>
    private void OnAppRequest (ILoginResult result)
    {
        if (CheckFBResult (result)) {
            Log ("NativUnity(AppRequestComplete) : " + result.RawResult);
        }
    }

    /// <summary>
    /// Logs the raw result on success only.
    /// </summary>
    private void OnAuthResponseComplete (ILoginResult result)
    {
        if (CheckFBResult (result)) {
            Log ("NativeUnity(auth) : ");
            Log ("NativeUnity(error) : " + result.Error);
            Log ("NativeUnity(text) : " + result.RawResult);
        }
    }

    /// <summary>
    /// Runs for every successful "me" fetch, both after an existing session is found at init and
    /// after a fresh login.
    /// </summary>
    private void OnUserDetail (IGraphResult result)
    {
        Debug.Log("user detail resultb = " + result.RawResult);
        if (CheckFBResult (result)) {
            Debug.Log("did get error??  = " + result.Error);
            Log ("result text = " + result.RawResult);
            user = ParseUserDetails (result.RawResult);
            Debug.Log("user = ??  = " + result.Error);
            // Raised before the player name and pictures below are updated.
            FireUserAllDetailAquiredEvent ();
            Log ("NativeUnity(id) : " + user.id);
            Log ("NativeUnity(email) : " + user.email);
            Log ("NativeUnity(name) : " + user.name);
            Log ("NativeUnity(first_name) : " + user.firstName);
            Log ("NativeUnity(last_name) : " + user.lastName);
            Log ("NativeUnity(picture) : " + user.profilePictureLink);
            NetworkManager.instance.playerName.text = user.name;
            PhotonNetwork.playerName = user.name;
            fbPicture.SetActive (true);
            inGameFbPic.SetActive (true);
            Global.MY_IMAGE_URL = user.profilePictureLink;
            // Started by name, so StopCoroutine("SetProfilePic") can stop it.
            if (user.profilePictureLink != null)
                StartCoroutine ("SetProfilePic", user.profilePictureLink);
            // Marks the player as connected so Start re-initialises on the next launch.
            PlayerPrefs.SetInt("BBFBInit",1);
            // The key is created only here and never removed in this class, so CheckFbLogin runs
            // on the first successful fetch and not again while the key exists.
            if(!PlayerPrefs.HasKey("BBFBLOOGIN"))
            {
                PlayerPrefs.SetInt("BBFBLOOGIN",0);
                Global.GAME_MANAGER.CheckFbLogin();
            }
            // The player is logged in by now, so ShareTrophy posts the saved mission rather than
            // queueing it again.
            if(shareTrophy)
            {
                shareTrophy = false;
                ShareTrophy(toname, todesc);
            }
        }
    }

    /// <summary>
    /// Waits for the download, applies it to the player's material and writes a PNG copy; any
    /// exception is logged and not rethrown.
    /// </summary>
    IEnumerator SetProfilePic (string pictureUrl)
    {
        WWW www = new WWW (pictureUrl);
        yield return www;
        try {
            profielPicMaterial.mainTexture = www.texture;
            SaveProfilePIc (www.texture);
        } catch (System.Exception e) {
            Debug.Log ("Error : " + e);
        }

    }

    /// <summary>
    /// Shows the other player's picture object even when the URL is null, in which case no download
    /// starts and the material keeps its current texture.
    /// </summary>
    public void SetNetworkProfilePicture (string pictureUrl)
    {
        otherFbPicture.SetActive (true);
        if (pictureUrl != null)
            StartCoroutine ("SetOtherProfilePic", pictureUrl);

    }

    /// <summary>
    /// Same download as SetProfilePic but for the opponent's material, with no copy saved.
    /// </summary>
    IEnumerator SetOtherProfilePic (string pictureUrl)
    {
        WWW www = new WWW (pictureUrl);
        yield return www;
        try {
            otherProfielPicMaterial.mainTexture = www.texture;
        } catch (System.Exception e) {
            Debug.Log ("Error : " + e);
        }
        
    }

    /// <summary>
    /// Creates the Pictures folder under persistentDataPath if needed, then writes the texture as
    /// "&lt;texture name&gt;.png"; FileMode.Create overwrites a file with that name.
    /// </summary>
    private void SaveProfilePIc (Texture2D texture)
    {
        if (!Directory.Exists (Application.persistentDataPath + "/Pictures")) {
            Directory.CreateDirectory (Application.persistentDataPath + "/Pictures");
        }
        FileStream fs = new FileStream (Application.persistentDataPath + "/Pictures/" + texture.name + ".png", FileMode.Create);
        BinaryWriter bw = new BinaryWriter (fs);
        bw.Write (texture.EncodeToPNG ());
        bw.Close ();
        fs.Close ();
    }

    /// <summary>
    /// Keeps the parsed flags in userPermissions; in this class they are only logged.
    /// </summary>
    private void OnGetPermission (IGraphResult result)
    {
        if (CheckFBResult (result)) {
            Debug.Log("OnGetPermission");
            Log (result.RawResult);
            userPermissions = ParseUserPermission (result.RawResult);
            Log ("NativeUnity(installed) : " + userPermissions.installed);
            Log ("NativeUnity(basic_info) : " + userPermissions.basicInfo);
            Log ("NativeUnity(email) : " + userPermissions.email);
            Log ("NativeUnity(publish_actions) : " + userPermissions.publishActions);
            Log ("NativeUnity(user_friends) : " + userPermissions.userFriends);
            Debug.Log("OnGetPermission-2");
        }
    }
    #endregion

    /// <summary>
    /// Passes the feed fields set by ShareTrophy to the SDK's share dialog, which reports back to
    /// OnFeedSuccess.
    /// </summary>
    private void CallFBFeed()
    {
        Dictionary<string, string[]> properties = null;
        if (IncludeFeedProperties)
        {
            properties = FeedProperties;
        }
        FB.FeedShare(
                        FeedToId,
                        FeedLink,
                        FeedLinkName,
                        FeedLinkCaption,
                        FeedLinkDescription,
                        FeedPicture,
                        FeedMediaSource,
                        OnFeedSuccess);
    }

    /// <summary>
    /// Posts straight to the player's feed through a Graph API POST instead of the share dialog.
    /// </summary>
    public void InitialPost()
    {
        Dictionary<string, string> data = new Dictionary<string, string> ()
        {
            { "message", "Playing this cool BasketBall,\nLet's Play Multiplayer " },
            { "link", "https://play.google.com/store/apps/details?id=com.example.schoolyardbasketball" },
            { "name", "School Yard Basketball 3D" }
        };
        FB.API("me/feed", Facebook.Unity.HttpMethod.POST, InitialPostSuccess, data);
    }

    /// <summary>
    /// Logs only on success; errors are ignored.
    /// </summary>
    public void InitialPostSuccess(IGraphResult response)
    {
        if(response.Error == null)
            Debug.Log("Alex...Init Post Success");
    }

    /// <summary>
    /// For a player named "Player One" and mission "Sharpshooter", the link name becomes: Player
    /// One accomplished the "Sharpshooter" mission in School Yard Basketball.
    /// </summary>
    public void ShareTrophy(string name , string desc)
    {
        if (FB.IsLoggedIn)
        {
            FeedLink = new System.Uri("https://play.google.com/store/apps/details?id=com.example.schoolyardbasketball");
            FeedLinkName = user.name+" accomplished the \"" + name + "\" mission in School Yard Basketball";
            FeedLinkDescription = user.name + " has accomplished \"" + desc + "\" mission. How many missions have you accomplished till now ?";
            FeedActionName = "School Yard Basketball 3D";
            FeedActionLink = "https://www.facebook.com/examplebasketballgame";
            CallFBFeed();
        }
        else{
            // Only one pending share is kept; a second call while logged out overwrites toname and
            // todesc, and init then leads to login and to the replay in OnUserDetail.
            shareTrophy = true;
            toname = name;
            todesc = desc;
            InitialiseFacebook();
        }
    }

    /// <summary>
    /// The game manager hears of the post only when the result has no error.
    /// </summary>
    void OnFeedSuccess(IShareResult result) 
    {
       Debug.Log("Alex...enter feed success..."+result);
        if (result.Error == null) 
        {
            Debug.Log("Alex...Feed Post Successful");
            Global.GAME_MANAGER.FBPostSuccess();
        }
    }
}
