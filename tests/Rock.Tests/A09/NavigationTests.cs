/*
 * Tests for the navigation helpers: a clean navmesh surface that builds, drops small disconnected
 * islands and records voxel boxes over them; modifier voxels turned into build sources; vertex
 * welding; upgrading a plain surface; and agent movement and query extensions. Most tests first
 * reset the shared Host state and then lay out geometry as collider boxes. Results are checked by
 * reading the live navmesh back through NavMesh.CalculateTriangulation, so each assertion reflects
 * whatever data is loaded at that moment.
 */
using System.Collections.Generic;
using Unity.AI.Navigation;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Rock.Tests
{
    public class NavigationTests
    {
        /// <summary>
        /// Gives the tests a direct way to run a build, with the full-rebuild flag they choose.
        /// </summary>
        public class TestSurface : NavMeshCleanSurface
        {
            public void RunBuild(bool fullRebuild) => Build(fullRebuild);
        }

        /// <summary>
        /// Builds geometry with no mesh: the collider's bounds are set outright, so the box is
        /// exactly the given centre and size. The GameObject is returned so callers can fetch the
        /// collider or leave it as scenery.
        /// </summary>
        static GameObject Box(string name, Vector3 center, Vector3 size)
        {
            var go = new GameObject(name);
            go.AddComponent<Collider>().bounds = new Bounds(center, size);
            return go;
        }

        /// <summary>A floor of two joined boxes (4 triangles) and a small separate box (2 triangles) at x = 30.</summary>
        static TestSurface FloorWithIsland(NavMeshCleanupSettings settings)
        {
            // Starts from a fresh Host, so objects from an earlier test cannot join this build.
            Host.Reset();
            Box("Floor A", Vector3.zero, new Vector3(10, 1, 10));
            // Floor A spans x from -5 to 5 and Floor B spans 5 to 15, so the two boxes touch at x
            // = 5 and form one connected region.
            Box("Floor B", new Vector3(10, 0, 0), new Vector3(10, 1, 10));
            // The island spans x from 29 to 31, fourteen units past the floor's edge at 15, so it
            // forms a second, separate region.
            Box("Island", new Vector3(30, 0, 0), new Vector3(2, 1, 2));
            var surface = new GameObject("Surface").AddComponent<TestSurface>();
            surface.CleanupSettings = settings;
            // The surface is given fresh NavMeshData as the target that RunBuild fills.
            surface.NavMeshData = new NavMeshData();
            return surface;
        }

        /// <summary>
        /// Returns the mean x of each triangle's three corners. It reads the vertices three per
        /// triangle in order and ignores the indices array, which relies on the triangulation
        /// listing each triangle's corners one after another; for example, corners at x 0, 10 and 5
        /// give 5.
        /// </summary>
        static List<float> TriangleCentresX()
        {
            var triangulation = NavMesh.CalculateTriangulation();
            var result = new List<float>();
            for (var i = 0; i < triangulation.areas.Length; i++)
            {
                result.Add((triangulation.vertices[i * 3].x + triangulation.vertices[i * 3 + 1].x + triangulation.vertices[i * 3 + 2].x) / 3f);
            }
            return result;
        }

        [Fact]
        public void CleanSurfaceCoversSmallIslandsWithVoxelsAndRebuildsWithoutThem()
        {
            var surface = FloorWithIsland(NavMeshCleanupSettings.Default);

            // Default settings keep only one island, so the build has to drop the smaller region
            // and record cleanup data over it.
            surface.RunBuild(true);

            var centres = TriangleCentresX();
            // Only the four floor triangles remain, and every centre lies below x = 20, so the
            // island's two triangles were removed.
            Assert.Equal(4, centres.Count);
            Assert.All(centres, x => Assert.True(x < 20));
            Assert.NotEmpty(surface.CleanupData.Boxes);
            Assert.Equal(1, surface.CleanupData.VoxelSize);
            foreach (var box in surface.CleanupData.Boxes)
            {
                // Every recorded box lies within x 28 to 32, the island's 29 to 31 plus one unit
                // on each side, so no box reaches the kept floor.
                Assert.True(box.Min.x >= 28 && box.Max.x <= 32, box.Min + " " + box.Max);
            }

            // Disabling the surface takes its data out of the navmesh, leaving no triangles at
            // all.
            surface.enabled = false;
            Assert.Empty(TriangleCentresX());
            surface.enabled = true;
            // With UpdatePosition set, the frame re-places the data at the moved transform. The
            // floor's centres then shift by 100 into 80 to 120, and the island stays excluded.
            surface.UpdatePosition = true;
            surface.transform.position = new Vector3(100, 0, 0);
            Host.Frame();
            var moved = TriangleCentresX();
            Assert.Equal(4, moved.Count);
            Assert.All(moved, x => Assert.InRange(x, 80, 120));
        }

        [Fact]
        public void CleanSurfaceKeepsIslandsWithinTheLimitOrJoinedByAConnection()
        {
            var settings = NavMeshCleanupSettings.Default;
            // Allowing two islands keeps the small box as well. All six triangles stay, and no
            // cleanup data is made.
            settings.MaxIslandCount = 2;
            var surface = FloorWithIsland(settings);
            surface.RunBuild(true);
            Assert.Equal(6, TriangleCentresX().Count);
            Assert.Null(surface.CleanupData);

            surface = FloorWithIsland(NavMeshCleanupSettings.Default);
            var link = new GameObject("Link").AddComponent<NavMeshLink>();
            // The start point lies on Floor B, whose top is at y = 0.5, and the end point is on
            // the island. The connection joins the two regions, so the island is kept even under
            // the default island limit.
            link.startPoint = new Vector3(14.5f, 0.5f, 4.5f);
            link.endPoint = new Vector3(30, 0.5f, 0);
            // Set stores the link under the member named m_link, so the cleanup connection refers
            // to this link.
            link.gameObject.AddComponent<NavMeshCleanupConnection>().Set("m_link", link);
            surface.RunBuild(true);
            Assert.Equal(6, TriangleCentresX().Count);
        }

        [Fact]
        public void ModifierVoxelsAddOneNotWalkableBoxPerVoxelBoxForAffectedAgents()
        {
            Host.Reset();
            // Voxel coordinates are inclusive cell indices scaled by VoxelSize. The box covering
            // cells 0 to 1 in x is therefore (1 - 0 + 1) * 2 = 4 wide, centred at (0 + 1) / 2 * 2
            // = 1 from the modifier's origin.
            var data = ScriptableObject.CreateInstance<VoxelDataAsset>();
            data.VoxelSize = 2;
            data.Boxes = new[] { new BoundsI(new Vector3I(0, 0, 0), new Vector3I(1, 0, 0)) };
            var modifier = new GameObject("Modifier").AddComponent<NavMeshModifierVoxels>();
            modifier.transform.position = new Vector3(10, 0, 0);
            modifier.VoxelData = data;

            // The last argument is the default area given to collected geometry; the later test
            // passes 3 here and reads area 3 back.
            var sources = NavMeshUtilities.CollectSources(null, 0, NavMeshCollectGeometry.PhysicsColliders, ~0, 0);

            // The scene has no colliders, so the single source is the modifier's voxel box.
            var source = Assert.Single(sources);
            Assert.Equal(NavMeshBuildSourceShape.ModifierBox, source.shape);
            // Area 1 is Unity's built-in Not Walkable area, so the box carves the navmesh rather
            // than adding to it.
            Assert.Equal(1, source.area);
            // The box centre is the modifier's position (10, 0, 0) plus the voxel offset (1, 0,
            // 0).
            Assert.Equal(new Vector3(11, 0, 0), source.transform.MultiplyPoint(Vector3.zero));
            Assert.Equal(new Vector3(4, 2, 2), source.size);

            // Once the modifier lists only agent type 5, the same collect call returns no box at
            // all.
            modifier.AffectedAgents = new[] { 5 };
            Assert.Empty(NavMeshUtilities.CollectSources(null, 0, NavMeshCollectGeometry.PhysicsColliders, ~0, 0));
        }

        [Fact]
        public void MeshCleanupWeldsCloseVerticesAndDropsUnusedOnes()
        {
            // Vertex 4 lies 0.001 from vertex 1, inside the 0.01 tolerance, and vertex 2 is never
            // indexed.
            var indices = new[] { 0, 1, 3, 0, 4, 3 };
            var vertices = new[] { Vector3.zero, Vector3.right, new Vector3(5, 5, 5), Vector3.up, new Vector3(1.001f, 0, 0) };

            MeshUtilities.Cleanup(ref indices, ref vertices, 0.01f);

            // The near-duplicate is merged into vertex 1 and the unused vertex is removed. The
            // survivors keep their first-use order, so old index 3 becomes 2.
            Assert.Equal(new[] { Vector3.zero, Vector3.right, Vector3.up }, vertices);
            Assert.Equal(new[] { 0, 1, 2, 0, 1, 2 }, indices);
        }

        [Fact]
        public void UpgradeCopiesTheSurfaceAndTheOldCleanupSettingsOnce()
        {
            Host.Reset();
            var go = new GameObject("Surface");
            var surface = go.AddComponent<NavMeshSurface>();
            surface.collectObjects = CollectObjects.Children;
            surface.tileSize = 128;
            surface.ignoreNavMeshAgent = false;
            var bake = go.AddComponent<NavMeshExclusionBake>();
            bake.Output = ScriptableObject.CreateInstance<VoxelDataAsset>();
            bake.MaxIslandCount = 3;

            NavMeshCleanSurfaceUpgradeUtility.Upgrade(surface);
            // The second upgrade of the same surface logs an error and must not add a second clean
            // surface, which the Single assertion below checks.
            var errors = ConsoleCapture.Errors(() => NavMeshCleanSurfaceUpgradeUtility.Upgrade(surface));

            var clean = Assert.Single(go.GetComponents<NavMeshCleanSurface>());
            // CollectObjects.Children maps to Root being the surface's own transform. Because
            // ignoreNavMeshAgent is false, the ignore flags hold only Obstacles.
            Assert.Equal(128, clean.TileSize);
            Assert.Same(go.transform, clean.Root);
            Assert.Equal(NavMeshBuildIgnoreFlags.Obstacles, clean.IgnoreFlags);
            // The old bake component's output asset and island limit carry over to become the
            // clean surface's cleanup data and settings.
            Assert.Same(bake.Output, clean.CleanupData);
            Assert.Equal(3, clean.CleanupSettings.MaxIslandCount);
            Assert.Contains("already present", errors);
        }

        [Fact]
        public void AgentTurnsBeforeMovingAndFollowsItsLink()
        {
            Host.Reset();
            // Each frame lasts 0.5 s, so 90 degrees per second turns the agent 45 degrees a step
            // and 4 units per second moves it 2 units a step.
            Host.Frame(0.5f);
            var agent = new GameObject("Agent").AddComponent<NavMeshAgent>();
            agent.angularSpeed = 90;
            agent.speed = 4;
            var target = new Vector3(10, 0, 0);

            // The target lies 90 degrees from the agent's facing. The first step only turns by 45,
            // leaving 45 and keeping the agent at the origin, because the agent turns before it
            // moves.
            Assert.False(agent.RotateAndMoveTowards(target, true));
            Assert.Equal(45, agent.CalculateAngle(target), 3);
            Assert.Equal(Vector3.zero, agent.nextPosition);
            Assert.False(agent.RotateAndMoveTowards(target, true));
            // The second step finishes the turn and moves 4 * 0.5 = 2 units toward the target. It
            // returns false because the agent has not arrived.
            Assert.Equal(new Vector3(2, 0, 0), agent.nextPosition);

            agent.isOnOffMeshLink = true;
            agent.currentOffMeshLinkData = new OffMeshLinkData { activated = true, endPos = new Vector3(3, 0, 0) };
            // An activated link moves the agent straight to the link's end position and clears the
            // on-link flag; the call returns true.
            Assert.True(agent.FollowLink(false));
            Assert.False(agent.isOnOffMeshLink);
            Assert.Equal(new Vector3(3, 0, 0), agent.nextPosition);
        }

        [Fact]
        public void AgentLineOfSightAreaAndArrivalRules()
        {
            Host.Reset();
            var agent = new GameObject("Agent").AddComponent<NavMeshAgent>();
            Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(10, 1, 10));
            var data = new NavMeshData();
            // The ground's top face is at y = 0. Its sources get area 3, which GetMeshArea then
            // reports at the agent's position.
            NavMeshBuilder.UpdateNavMeshDataAsync(data, NavMesh.GetSettingsByID(0), NavMeshUtilities.CollectSources(null, 0, NavMeshCollectGeometry.PhysicsColliders, ~0, 3), new Bounds(Vector3.zero, 100 * Vector3.one));
            NavMesh.AddNavMeshData(data, Vector3.zero, Quaternion.identity);
            Assert.Equal(3, agent.GetMeshArea());

            var target = Box("Target", new Vector3(0, 1.8f, 10), Vector3.one);
            // The wall stands halfway along the line to the target at the same height, so it
            // blocks the sight ray.
            var wall = Box("Wall", new Vector3(0, 1.8f, 5), new Vector3(4, 4, 0.5f)).GetComponent<Collider>();
            Assert.False(agent.HasLineOfSight(target, new Vector3(0, 1.8f, 10), ~0, 0));
            wall.enabled = false;
            Assert.True(agent.HasLineOfSight(target, new Vector3(0, 1.8f, 10), ~0, 0.2f));

            // With no link as its navmesh owner the agent reports -1; with a link owner it reports
            // that link's area.
            Assert.Equal(-1, agent.GetLinkArea());
            var link = new GameObject("Link").AddComponent<NavMeshLink>();
            link.area = 3;
            agent.navMeshOwner = link;
            Assert.Equal(3, agent.GetLinkArea());

            agent.pathPending = true;
            // A pending path never counts as arrived. A remaining distance of 2 does not count
            // either, while zero distance with zero velocity does.
            Assert.False(agent.ReachedDestination());
            agent.pathPending = false;
            agent.remainingDistance = 2;
            Assert.False(agent.ReachedDestination());
            agent.remainingDistance = 0;
            Assert.True(agent.ReachedDestination());
            agent.velocity = Vector3.forward;
            // A moving agent has not arrived, but an invalid path counts as finished even while
            // the agent is still moving.
            Assert.False(agent.ReachedDestination());
            agent.pathStatus = NavMeshPathStatus.PathInvalid;
            Assert.True(agent.ReachedDestination());
        }
    }
}
