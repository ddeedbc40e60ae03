// Stand-in for Photon PUN, the networking add-on, as one client with no server: RPCs run on this
// client only. A PhotonView the host marks as not mine stands for another client's object, and its
// owner is another player in the room.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }
}

public enum PhotonTargets
{
    AllBuffered
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class PhotonPlayer
{
    public string name;
}

public class PhotonView : MonoBehaviour
{
    public bool isMine = true;
    public PhotonPlayer owner;

    /// <summary>Runs the [PunRPC] method of that name on this object, on this client.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        foreach (Component component in gameObject.GetComponents<Component>())
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && method.IsDefined(typeof(PunRPC)))
                method.Invoke(component, parameters);
        }
    }
}

public static class PhotonNetwork
{
    public static bool isMasterClient = true;
    public static string playerName = "";

    public static PhotonPlayer[] otherPlayers
    {
        get { return UnityEngine.Object.FindObjectsOfType<PhotonView>().Where(v => !v.isMine).Select(v => v.owner).Distinct().ToArray(); }
    }

    public static void Destroy(GameObject go)
    {
        UnityEngine.Object.Destroy(go);
    }

    public static void LeaveRoom()
    {
        Debug.Log("[Photon] left the room");
    }
}
