/*
 * Network-synchronised player component that tracks enabled instances, resolves the local and host
 * players, and persists identity fields. OnEnable and OnDisable add and remove the instance from a
 * shared tracking set, which Players, both GetPlayer overloads and the offline branch of
 * LocalIdentity read. Only the name and Steam id travel over the network through OnSerialize and
 * OnDeserialize, while id and ban state move only through Save and Load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace UnityEngine.Networking
{
    public class Player : NetworkBehaviour, IPersistentBehaviour<DataPlayer>
    {
        public const string HostPlayerId = "local";
        public const string LocalPlayerSuffix = " (local)";

        /// <summary>
        /// Keyed by player id, and Host looks up the entry stored under HostPlayerId. This class
        /// reads the map but adds or removes no entries itself.
        /// </summary>
        private static Dictionary<string, Player> m_players = new Dictionary<string, Player>(16);

        private string m_id;
        private string m_name;
        private ulong m_steamId;

        private bool m_isBanned;

        public static event Action<Player> Instantiated;

        public string Id => m_id;

        public string Name
        {
            get => m_name;
            set => m_name = value;
        }

        public ulong SteamId
        {
            get => m_steamId;
            set => m_steamId = value;
        }

        public bool IsBanned
        {
            get => m_isBanned;
            set => m_isBanned = value;
        }

        /// <summary>
        /// The local client's player object.
        /// </summary>
        public static GameObject Local => LocalIdentity.GetGameObject();

        public static NetworkIdentity LocalIdentity
        {
            get
            {
                // With a client running, this returns the first local player's identity, or null
                // if none exists yet. A server without a client returns null. With neither
                // running, it returns the first tracked player, which covers offline play.
                if (NetworkClient.active)
                    return ClientScene.localPlayers.Count > 0 ? ClientScene.localPlayers[0].unetView : null;

                if (NetworkServer.active)
                    return null;

                return Players.First?.netIdentity;
            }
        }

        public static GameObject Host => m_players.TryGetValue(HostPlayerId, out var player) && player != null
            ? player.gameObject
            : null;

        public static OrderedHashSet<Player>.Reader Players => TrackingHandler<Player>.Instances;

        public static Dictionary<string, Player> AllPlayers => m_players;

        protected virtual void OnEnable()
        {
            TrackingHandler<Player>.AddInstance(this);
        }

        protected virtual void OnDisable()
        {
            TrackingHandler<Player>.RemoveInstance(this);
        }

        public override void OnStartLocalPlayer()
        {
            // The guard keeps the suffix from being appended twice if this callback runs again.
            if (!name.EndsWith(LocalPlayerSuffix))
                name += LocalPlayerSuffix;
        }

        public override bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            // Both values are written on every sync, whatever initialState is, and their order
            // must match OnDeserialize exactly.
            writer.WriteString(Name);
            writer.WriteUInt64(m_steamId);
            return true;
        }

        public override void OnDeserialize(NetworkReader reader, bool initialState)
        {
            Name = reader.ReadString();
            m_steamId = reader.ReadUInt64();
            // This keeps the GameObject name in line with the synced name and adds the local
            // suffix on the owning client, so "Pilot" becomes "Pilot (local)".
            name = isLocalPlayer ? Name + LocalPlayerSuffix : Name;
        }

        public override string ToString()
        {
            return Name + ", " + Id;
        }

        public static Player GetPlayer(NetworkIdentity identity)
        {
            if (identity == null)
                return null;

            // This is a linear scan over enabled players only, so a disabled player is not found.
            foreach (var player in Players)
                if (player.netIdentity == identity)
                    return player;

            return null;
        }

        public static Player GetPlayer(GameObject obj)
        {
            if (obj == null)
                return null;

            foreach (var player in Players)
                if (player.gameObject == obj)
                    return player;

            return null;
        }

        public static void RaiseInstantiated(Player player) => Instantiated?.Invoke(player);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AssignId(string id) => m_id = id;

        public void Save(DataPlayer data)
        {
            data.Id = Id;
            data.Name = Name;
            data.SteamId = SteamId;
            data.IsBanned = IsBanned;
        }

        public void Load(DataPlayer data)
        {
            // Load writes the fields directly, so the GameObject name is not updated until the
            // next deserialize.
            m_id = data.Id;
            m_name = data.Name;
            m_steamId = data.SteamId;
            m_isBanned = data.IsBanned;
        }
    }
}
