/*
 * After a persistent load, spawns this object on the network when running as server.
 */
using UnityEngine.Networking;
using UnityEngine;

public class SpawnOnLoad : NetworkBehaviour, IPersistentBehaviourPostLoad
{
    void IPersistentBehaviourPostLoad.PostLoad()
    {
        if (NetworkServer.active)
        {
            NetworkServer.Spawn(netIdentity);
        }
    }
}
