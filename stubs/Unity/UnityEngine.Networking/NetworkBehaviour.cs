// Stand-in for UNet's UnityEngine.Networking.NetworkBehaviour (engine fork): a script of a networked object.
namespace UnityEngine.Networking
{
    /// <summary>A script on an object with a NetworkIdentity.</summary>
    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkIdentity netIdentity => GetComponent<NetworkIdentity>();

        public bool isLocalPlayer => netIdentity.isLocalPlayer;

        /// <summary>Writes the script's state for the clients; true when it wrote anything.</summary>
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            return false;
        }

        /// <summary>Reads what OnSerialize wrote.</summary>
        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }

        /// <summary>Called on the client when this object becomes its local player.</summary>
        public virtual void OnStartLocalPlayer()
        {
        }
    }
}
