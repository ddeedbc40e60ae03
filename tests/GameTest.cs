/*
 * Because Global and the FB class hold static state, the assembly attribute runs tests one at a
 * time, and StartGame clears that state before each start. Dispose resets the host, restores
 * network reachability and deletes this instance's data folder. The protected helpers find the
 * player and ball objects, read private fields by reflection and simulate swipes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example's builder, as the start does, on a fresh data folder, and
/// keeps what the game logs.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> log = new List<string>();
    /// <summary>
    /// xUnit creates a new instance for each test, so the GUID gives every test its own persistent
    /// data folder.
    /// </summary>
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "BasketballTests", Guid.NewGuid().ToString("N"));

    protected void StartGame(bool tutorial = false, bool timeTrial = false)
    {
        // Every public field of Global is reset to its type's default (zero, false or null).
        // POWERUPS_NETWORK is kept, because the power-up test checks the picked power-up against
        // it.
        foreach (FieldInfo field in typeof(Global).GetFields().Where(f => f.Name != "POWERUPS_NETWORK"))
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        FB.LogOut();
        FB.account = null;
        FB.posts.Clear();
        Debug.output = log.Add;
        SceneBuilder.StartGame(dataPath, tutorial, timeTrial);
    }

    public void Dispose()
    {
        Host.Reset();
        // Reachability is static and some Facebook tests switch it off, so it is set back here for
        // the next test.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
    }

    protected static T Get<T>(string name)
    {
        return Host.Find(name).GetComponent<T>();
    }

    protected static T Private<T>(object obj, string field)
    {
        // A misspelled field name gives a null FieldInfo, so the test fails with an exception
        // instead of reading a wrong value.
        return (T)obj.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
    }

    protected static BasketballPlayer Player(bool isArtificial)
    {
        // Single fails the test if there is no owned player of that kind, or more than one.
        return UnityEngine.Object.FindObjectsOfType<BasketballPlayer>().Single(p => p.photonView.isMine && Private<bool>(p, "isArtificial") == isArtificial);
    }

    protected static Transform Ball(BasketballPlayer player)
    {
        return Private<Transform>(player, "currentBall");
    }

    /// <summary>An upward swipe of that power: half the screen's height is 1.</summary>
    protected static void Shoot(float power)
    {
        // On a screen 800 pixels high, power 1 swipes from y = 100 to y = 500 and power 0.9 to y =
        // 460; x stays at 240.
        Host.Swipe(240f, 100f, 240f, 100f + power * Screen.height / 2f);
    }

    protected static bool IsThrown(Transform ball)
    {
        // A held ball is kinematic; once physics takes it over, it counts as thrown.
        return !ball.GetComponent<Rigidbody>().isKinematic;
    }
}
