// The scene of every level, made as a Unity scene would hold it: objects, their components and
// fields set before activation, and blank placeholder art. The start and the tests both use it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Build is handed to Host as the level builder, so each level loads the same scene from these
/// helpers.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// The path of a placeholder image next to the running program; SetAccount turns it into a file
    /// URI and uses it as the account's profile picture.
    /// </summary>
    public static readonly string BlankArt = Path.Combine(AppContext.BaseDirectory, "blank.png");
    /// <summary>
    /// Parentless objects made during one Build wait here, inactive, until Build ends and switches
    /// them on together; Closed takes prefabs and closed menus out, and the list is cleared at the
    /// end so the next level starts empty.
    /// </summary>
    private static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>Starts the game as a device would: a clean engine, the mode of play, then level 0.</summary>
    public static void StartGame(string dataPath, bool tutorial, bool timeTrial)
    {
        Host.Reset();
        Application.dataPath = dataPath;
        // The mode flags are set before the level loads because TestInitilizer.Start reads them to
        // decide whether a computer opponent is made.
        Global.IS_TUTORIAL = tutorial;
        Global.IS_TIME_TRIAL = timeTrial;
        Host.levelBuilder = Build;
        Application.LoadLevel(0);
    }

    /// <summary>The same scene on every level; what DontDestroy kept is not made again.</summary>
    public static void Build(int level)
    {
        // Services carries DontDestroy, so on later levels the object kept from before is found by
        // name and reused instead of being built twice.
        GameObject services = Host.Find("Services") ?? BuildServices();

        // GameManager.Awake copies hoop into Global.TARGET, which MyCamera aims at, so hoop must
        // be assigned before the GameManager root is activated.
        Transform hoop = At(Make("Hoop", null), 0f, 10f, 0f).transform;
        GameManager game = Make("GameManager", null).AddComponent<GameManager>();
        game.hoop = hoop;
        // Awake takes index 0 as this player's textures and Remote sends the last one as the
        // opponent's; with two each, that is ball_orange and player_red here, ball_blue and
        // player_green there.
        game.ballTextures = new Texture[] { Art("ball_orange"), Art("ball_blue") };
        game.playerTextures = new Texture[] { Art("player_red"), Art("player_green") };
        // This works whether services was just built or kept from an earlier level.
        game.facebookManager = services.GetComponent<FacebookManager>();
        game.networkPlayerName = Label("NetworkPlayerName", game.transform, "");
        game.panelHeader = Make("PanelHeader", game.transform);
        game.sidePanelObject = Make("SidePanel", game.transform);
        // Both panels start hidden under an active GameManager; ShowErrorMessage later switches
        // errorPanel on.
        game.panelGameOver = Inactive(Make("PanelGameOver", game.transform));
        game.errorPanel = Inactive(Make("ErrorPanel", game.transform));
        game.errorLabel = Label("ErrorLabel", game.errorPanel.transform, "");

        NetworkManager network = Make("NetworkManager", null).AddComponent<NetworkManager>();
        network.playerName = Label("PlayerName", network.transform, "Player");
        network.networkViews = Label("NetworkViews", network.transform, "Waiting for an opponent").gameObject;
        network.requestDialog = Inactive(Label("RequestDialog", network.transform, "Your opponent asks for a restart").gameObject);
        network.waitingDialog = Inactive(Label("WaitingDialog", network.transform, "Waiting for your opponent").gameObject);

        // Player is a prefab: Closed keeps it inactive, and TestInitilizer and Remote make active
        // copies of it.
        GameObject player = Closed(Make("Player", null));
        player.AddComponent<Animation>();
        // The PhotonView lets Remote mark a copy as another client's and send RPCs, which reach
        // only [PunRPC] methods on the same object's components.
        player.AddComponent<PhotonView>();
        BasketballPlayer basketballPlayer = player.AddComponent<BasketballPlayer>();
        basketballPlayer.initialBallTransform = At(Make("Hand", player.transform), 0.5f, 4f, 0.5f).transform;
        Make("Body", player.transform).AddComponent<Renderer>();
        // This root is activated at the end of Build, so its Start spawns the players from the
        // prefab set here.
        Make("TestInitilizer", null).AddComponent<TestInitilizer>().playerPrefab = player;

        // The ball is a prefab too; the pool below finds it under the key Ball.
        GameObject ball = Closed(Make("Ball", null));
        Make("Shadow", ball.transform);
        Make("BallMesh", ball.transform).AddComponent<Renderer>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<BallScript>();
        SpawnPool pool = Make("BallPool", null).AddComponent<SpawnPool>();
        pool.poolName = "Ball";
        pool.prefabs["Ball"] = ball.transform;

        // The camera is about 22.2 units from the hoop at (0, 10, 0), since the square root of 3²
        // + 22² is about 22.2, well outside MyCamera's stopDistance of 5.
        At(Make("MainCamera", null), 0f, 7f, 22f).AddComponent<MyCamera>();
        Make("TouchInput", null).AddComponent<TouchInput>();
        Label("BoardLabel", null, "0").gameObject.AddComponent<BoardLabel>();
        Label("BoardSprite", null, "").gameObject.AddComponent<BoardSprite>();
        Make("BoardPowerUp", null).AddComponent<BoardPowerUp>();

        AnimationEventListner singlePlayer = Closed(Make("SinglePlayerMenu", null)).AddComponent<AnimationEventListner>();
        // Four start positions give four panels, and the out argument fills ParticlesSinglePlayer
        // with one particle object per panel, in the same order.
        singlePlayer.ObjectAnimations = Panels(singlePlayer.transform, "SinglePlayerPanel", out singlePlayer.ParticlesSinglePlayer,
            new Vector3(-1100f, 387f, 0f), new Vector3(1053.205f, 7.687f, 0f), new Vector3(-1100f, 79.7f, 0f), new Vector3(1053.205f, -283f, 0f));

        EnvironmentAnimation stadium = Closed(Make("StadiumMenu", null)).AddComponent<EnvironmentAnimation>();
        stadium.ObjectAnimations = Panels(stadium.transform, "StadiumPanel", out stadium.ParticlesSinglePlayer,
            new Vector3(-1091.431f, 403.3445f, 0f), new Vector3(1085.1f, 132.1158f, 0f), new Vector3(-1056.883f, -149.7418f, 0f));
        stadium.LockedSprite = Inactive(Sprite("StadiumLock", stadium.transform, "lock").gameObject);

        // Each trophy's object name is also the PlayerPrefs key that Trophy.CheckUnlock reads, so
        // renaming one here changes which saved value unlocks it.
        AchievementSet shelf = Make("TrophyShelf", null).AddComponent<AchievementSet>();
        shelf.achievementSet = 1;
        foreach (string name in new[] { "FirstBasket", "PerfectShot", "TimeTrialWin" })
        {
            Trophy trophy = Make(name, shelf.transform).AddComponent<Trophy>();
            // The lock sprite is left active, so every trophy shows as locked until EnableTrophy
            // hides it.
            trophy.LockedSprite = Sprite(name + "Lock", trophy.transform, "lock").gameObject;
        }

        RateMe rate = Closed(Make("RateDialog", null)).AddComponent<RateMe>();
        rate.rateSprite = Sprite("RateSprite", rate.transform, "rate");
        rate.RateButton = Make("RateButton", rate.transform);
        rate.StarSprites = new UISprite[5];
        // The stars are named 1 to 5 and all start as the dull star sprite.
        for (int i = 0; i < 5; i++)
            rate.StarSprites[i] = Sprite((i + 1).ToString(), rate.transform, "dull star");

        // Activation is deferred to this point so that each Awake finds every field above already
        // set; closed roots are no longer in the list and stay inactive.
        foreach (GameObject root in roots)
            root.SetActive(true);
        roots.Clear();
    }

    private static GameObject BuildServices()
    {
        GameObject services = Make("Services", null);
        services.AddComponent<DontDestroy>();
        SoundManager sound = services.AddComponent<SoundManager>();
        // Reflection gives every public AudioSource field of SoundManager its own new AudioSource,
        // so a field added there is filled without a change here.
        foreach (FieldInfo field in typeof(SoundManager).GetFields())
        {
            if (field.FieldType == typeof(AudioSource))
                field.SetValue(sound, services.AddComponent<AudioSource>());
        }
        FacebookManager facebook = services.AddComponent<FacebookManager>();
        facebook.fbButtonLabel = Label("FBButtonLabel", services.transform, "CONNECT");
        // The picture objects start hidden, while the label starts with the text CONNECT.
        facebook.fbPicture = Inactive(Make("FBPicture", services.transform));
        facebook.inGameFbPic = Inactive(Make("InGameFBPicture", services.transform));
        facebook.otherFbPicture = Inactive(Make("OtherFBPicture", services.transform));
        facebook.profielPicMaterial = new Material();
        facebook.otherProfielPicMaterial = new Material();
        services.AddComponent<ADSVideo>();
        services.AddComponent<StartAppBackPlugin>();
        return services;
    }

    /// <summary>
    /// Another client's copy of a player, with the buffered RPCs that its owner sent when it was
    /// made: its looks (the last of each texture list) and its name.
    /// </summary>
    public static GameObject Remote(string name)
    {
        // The view is marked not mine and given an owner before activation, so the copy counts as
        // another client's from its first frame, and PhotonNetwork.otherPlayers then lists that
        // owner.
        GameObject remote = UnityEngine.Object.Instantiate(Host.Find("Player"));
        remote.name = name;
        PhotonView view = remote.GetComponent<PhotonView>();
        view.isMine = false;
        view.owner = new PhotonPlayer { name = name };
        remote.SetActive(true);
        GameManager game = Global.GAME_MANAGER;
        // The RPCs run at once on the copy's own components, and textures are matched by name, so
        // the names given in Art must match.
        view.RPC("SetOtherBallTexture", PhotonTargets.AllBuffered, game.ballTextures[game.ballTextures.Length - 1].name);
        view.RPC("SetOtherPlayerTexture", PhotonTargets.AllBuffered, game.playerTextures[game.playerTextures.Length - 1].name);
        view.RPC("SetOtherPlayerName", PhotonTargets.AllBuffered, name);
        return remote;
    }

    /// <summary>The Facebook account that signs in on this device; its picture is the blank art.</summary>
    public static void SetAccount(string firstName, string lastName, string email)
    {
        // The id is always 100001, and the picture URL is the blank art as an absolute file URI.
        FB.account = new FacebookAccount { id = "100001", name = firstName + " " + lastName, firstName = firstName, lastName = lastName, email = email, pictureUrl = new Uri(BlankArt).AbsoluteUri };
    }

    /// <summary>A root waits inactive until the whole scene is made, so Awake sees its fields set.</summary>
    private static GameObject Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            // Only parentless objects are switched off and queued; a child keeps its own active
            // state and only shows once its root is activated.
            go.SetActive(false);
            roots.Add(go);
        }
        else
            go.transform.SetParent(parent);
        return go;
    }

    /// <summary>A root that stays inactive: a prefab, or a menu or dialog that is closed.</summary>
    private static GameObject Closed(GameObject go)
    {
        // Removing the object from roots is enough to keep it inactive, since Make already
        // switched it off.
        roots.Remove(go);
        return go;
    }

    private static GameObject Inactive(GameObject go)
    {
        // This is for children, whose own inactive state survives when their root is switched on.
        go.SetActive(false);
        return go;
    }

    private static GameObject At(GameObject go, float x, float y, float z)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static Texture Art(string name)
    {
        // A 1×1 texture is enough; only its name is used, as the key that the texture lookups
        // compare.
        return new Texture2D(1, 1) { name = name };
    }

    private static UILabel Label(string name, Transform parent, string text)
    {
        UILabel label = Make(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    private static UISprite Sprite(string name, Transform parent, string spriteName)
    {
        UISprite sprite = Make(name, parent).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// Panels are named name plus index, and each gets a child named with a Particles suffix
    /// holding a ParticleSystem; for example SinglePlayerPanel0 and SinglePlayerPanel0Particles.
    /// </summary>
    private static GameObject[] Panels(Transform menu, string name, out GameObject[] particles, params Vector3[] starts)
    {
        GameObject[] panels = new GameObject[starts.Length];
        particles = new GameObject[starts.Length];
        for (int i = 0; i < starts.Length; i++)
        {
            panels[i] = Make(name + i, menu);
            panels[i].transform.localPosition = starts[i];
            particles[i] = Make(name + i + "Particles", panels[i].transform);
            particles[i].AddComponent<ParticleSystem>();
        }
        return panels;
    }
}
