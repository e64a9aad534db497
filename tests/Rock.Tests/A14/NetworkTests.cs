/*
 * Exercises the networking layer in one process that acts as host. Each scenario restarts the host
 * through StartHost, spawns prefabs registered with Prefab, and calls Host.Frame so queued
 * messages reach the host's own client. Marker serializes one int and records every client-side
 * deserialization, which is how the client copies of server objects are found. The RPC fields
 * below append to s_calls and s_targets when their handlers run, so assertions compare the text
 * and order of those logs. Because these lists and Marker.Received are static and shared,
 * StartHost empties them before each scenario.
 */
using System.Collections.Generic;
using Rock.Unity;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Rock.Tests
{
    public class Marker : NetworkBehaviour
    {
        /// <summary>
        /// Filled only by OnDeserialize, so after a spawn it holds the client copies in the order
        /// their behaviours were read; StartHost clears it.
        /// </summary>
        public static readonly List<Marker> Received = new();
        public int Value;

        /// <summary>
        /// Writes Value in full on every call and reports a change, so both the spawn message and
        /// later updates carry it.
        /// </summary>
        public override bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            writer.WriteInt32(Value);
            return true;
        }

        public override void OnDeserialize(NetworkReader reader, bool initialState)
        {
            Value = reader.ReadInt32();
            Received.Add(this);
        }
    }

    public class NetworkTests
    {
        /// <summary>
        /// Log shared by every RPC handler; each entry is the text a handler built, so the order of
        /// delivery can be compared.
        /// </summary>
        static readonly List<string> s_calls = new();
        /// <summary>
        /// The handler logs string length, a colon, then the number: (3, "abc") becomes "3:3".
        /// </summary>
        static readonly StaticRpcCall<int, string> Score = new(OnScore);
        /// <summary>
        /// Marked remote-only; the first scenario expects it never to run on the host's own client.
        /// </summary>
        static readonly StaticRpcCall Ping = new(OnPing, remoteOnly: true);
        static readonly RpcCall<Marker, int, float, string, bool> Hit = new(OnHit);
        /// <summary>
        /// Carries one Sample struct through StructSerializer instead of separate arguments.
        /// </summary>
        static readonly RpcCallRaw<Marker, Sample, StructSerializer<Sample>> Raw = new(OnRaw);
        /// <summary>
        /// Records which Marker instance each behaviour RPC ran on, in call order.
        /// </summary>
        static readonly List<Marker> s_targets = new();

        static void OnScore((int, string) args) => s_calls.Add(args.Item2.Length + ":" + args.Item1);
        static void OnPing(System.ValueTuple _) => s_calls.Add("ping");
        static void OnHit(Marker target, (int, float, string, bool) args) { s_targets.Add(target); s_calls.Add($"{args.Item1} {args.Item2} {args.Item3} {args.Item4}"); }
        /// <summary>
        /// Logs B before A, so Sample { A = 1, B = "b" } gives "b1".
        /// </summary>
        static void OnRaw(Marker target, Sample sample) { s_targets.Add(target); s_calls.Add(sample.B + sample.A); }

        /// <summary>
        /// Order matters: Host is reset before the load hooks of the assembly holding
        /// StaticNetworkCall run, and the static logs are emptied before the host starts, so
        /// nothing from an earlier scenario reaches the assertions.
        /// </summary>
        internal static NetworkManager StartHost()
        {
            Host.Reset();
            Host.RunLoadHooks(typeof(StaticNetworkCall).Assembly);
            RuntimeAssetDatabase.Clear();
            s_calls.Clear();
            s_targets.Clear();
            Marker.Received.Clear();
            var manager = new GameObject("Network").AddComponent<NetworkManager>();
            manager.StartHost();
            return manager;
        }

        /// <summary>
        /// Tags the object with ExposedPrefab.TagLabel, gives it an asset id whose last GUID part
        /// is id, adds T and registers it in RuntimeAssetDatabase, so the client can build its own
        /// copy from that id.
        /// </summary>
        internal static GameObject Prefab<T>(uint id) where T : Component
        {
            var prefab = new GameObject("Prefab" + id) { tag = ExposedPrefab.TagLabel };
            ExposedPrefab.SetAssetId(prefab.AddComponent<ExposedPrefab>(), new GUID(0, 0, 0, id));
            prefab.AddComponent<T>();
            RuntimeAssetDatabase.Add(prefab);
            return prefab;
        }

        [Fact]
        public void StaticRpcReachesReadyClientsOnTheNextFrameAndOnlyFromTheServer()
        {
            var manager = StartHost();

            // Calls made before a frame are only queued; the Empty assertion checks nothing ran
            // yet.
            Score.CallRpc(3, "abc");
            Ping.CallRpc();
            Assert.Empty(s_calls);
            Host.Frame();
            // Targets a single connection and sends a 300-character string, logged as "300:4".
            Score.CallRpc(4, new string('x', 300), NetworkServer.connections[0]);
            Host.Frame();
            // No "ping" entry appears because Ping is remote-only.
            Assert.Equal(new[] { "3:3", "300:4" }, s_calls);

            manager.StopHost();
            // Once the host has stopped, a call logs an error instead of sending.
            Assert.Contains("CallRpc called on client", ConsoleCapture.Errors(() => Score.CallRpc(5, "c")));
        }

        [Fact]
        public void BehaviourRpcRunsOnTheClientsCopyOfThatBehaviour()
        {
            StartHost();
            var prefab = Prefab<Marker>(5);
            // A second Marker on the same prefab, so an RPC must reach the matching component and
            // not just the object.
            prefab.AddComponent<Marker>();
            var server = Object.Instantiate(prefab).GetComponents<Marker>();
            NetworkServer.Spawn(server[0].netIdentity);
            Host.Frame();
            // Received[1] is the second behaviour read on the client; its object holds the client
            // copies of both Markers.
            var copy = Marker.Received[1].gameObject.GetComponents<Marker>();

            // server[1] must arrive on copy[1] and server[0] on copy[0], matching the order of
            // s_targets below.
            Hit.CallRpc(server[1], 7, 0.5f, "x", true);
            Raw.CallRpc(server[0], new Sample { A = 1, B = "b" });
            Host.Frame();

            Assert.Equal(new[] { "7 0.5 x True", "b1" }, s_calls);
            Assert.Equal(new[] { copy[1], copy[0] }, s_targets);
        }

        [Fact]
        public void SpawnSendsTheExposedPrefabAndTheClientInstantiatesItsCopy()
        {
            StartHost();
            var server = Object.Instantiate(Prefab<Marker>(6), new Vector3(1, 2, 3), Quaternion.identity).GetComponent<Marker>();
            server.Value = 9;
            NetworkServer.Spawn(server.netIdentity);
            Host.Frame();

            // Exactly one Marker was deserialized: a separate object carrying the server's value,
            // position and net id.
            var copy = Assert.Single(Marker.Received);
            Assert.NotSame(server, copy);
            Assert.Equal((9, new Vector3(1, 2, 3), server.netIdentity.netId.Value), (copy.Value, copy.transform.position, copy.netIdentity.netId.Value));

            // Has no ExposedPrefab, so its spawn fails with the "no prefab for asset" error.
            var plain = new GameObject("Plain").AddComponent<Marker>();
            var bare = new GameObject("Bare") { tag = ExposedPrefab.TagLabel };
            ExposedPrefab.SetAssetId(bare.AddComponent<ExposedPrefab>(), new GUID(0, 0, 0, 7));
            RuntimeAssetDatabase.Add(bare);
            // The Marker is added only to the instance, so the registered prefab Bare lacks the
            // network identity the client requires.
            var unspawnable = Object.Instantiate(bare).AddComponent<Marker>();
            string errors = ConsoleCapture.Errors(() =>
            {
                NetworkServer.Spawn(plain.netIdentity);
                NetworkServer.Spawn(unspawnable.netIdentity);
                Host.Frame();
            });
            Assert.Contains("no prefab for asset 00000000000000000000000000000000", errors);
            Assert.Contains("does not have network identity Bare", errors);
            // Neither failed spawn produced a client copy.
            Assert.Single(Marker.Received);
        }

        [Fact]
        public void PlayerSyncsNameAndSteamIdAndTracksTheLocalPlayer()
        {
            var manager = StartHost();
            var server = Object.Instantiate(Prefab<Player>(8)).GetComponent<Player>();
            server.Name = "Bob";
            server.SteamId = 42;
            // The server Player gets the host id and is put into AllPlayers by hand before it
            // becomes the connection's player.
            server.AssignId(Player.HostPlayerId);
            Player.AllPlayers[Player.HostPlayerId] = server;
            NetworkServer.AddPlayerForConnection(NetworkServer.connections[0], server.gameObject, 0);
            Host.Frame();

            // The client copy is found through both Local and LocalIdentity; its name gains "
            // (local)" while Player.Host still returns the server object.
            var local = Player.GetPlayer(Player.Local);
            Assert.NotSame(server, local);
            Assert.Same(local, Player.GetPlayer(Player.LocalIdentity));
            Assert.Equal(("Bob (local)", 42ul), (local.name, local.SteamId));
            Assert.Same(server.gameObject, Player.Host);
            local.enabled = false;
            // A disabled Player is not returned by GetPlayer.
            Assert.Null(Player.GetPlayer(local.gameObject));

            manager.StopHost();
            // Listening again without a local client leaves LocalIdentity null.
            NetworkServer.Listen(7777);
            Assert.Null(Player.LocalIdentity);
        }

        [Fact]
        public void PlayerSavesAndLoadsThroughTheGameObjectSaver()
        {
            // No host is needed: GameObjectSaver copies the fields straight from one local object
            // to another.
            Host.Reset();
            var source = new GameObject("P").AddComponent<Player>();
            source.AssignId("p1");
            source.Name = "Ann";
            source.SteamId = 5;
            source.IsBanned = true;

            var target = new GameObject("Q").AddComponent<Player>();
            GameObjectSaver.Load(target.gameObject, GameObjectSaver.Save(source.gameObject, null));

            Assert.Equal(("p1", "Ann", 5ul, true), (target.Id, target.Name, target.SteamId, target.IsBanned));
        }
    }
}
