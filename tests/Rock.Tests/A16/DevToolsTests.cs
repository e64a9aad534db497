/*
 * Exercise the development aids: the static DevMode switch and its Changed event, debug shapes and
 * line helpers whose output is read back through Drawn, the delayed log, and the triangle and
 * batch load tests with the runner that drives them. Log text is read back with ConsoleCapture.
 * Tests that change static settings put them back in finally, so a failed assertion does not leak
 * state into later tests. The last three tests reach the operating system directly: they swap
 * standard input for a libc pipe, and call Windows console and window functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Unity.Kit;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class DevToolsTests
    {
        [Fact]
        public void DevModeLogsAndNotifiesOnlyOnChange()
        {
            int calls = 0;
            Action callback = () => calls++;
            DevMode.Changed += callback;
            try
            {
                var output = ConsoleCapture.Output(() =>
                {
                    // Setting the same value twice logs and notifies once, so the two lines and
                    // two calls come only from the two real changes.
                    DevMode.Enabled = true;
                    DevMode.Enabled = true;
                    DevMode.Enabled = false;
                });
                Assert.Equal(new[] { "DevMode enabled", "DevMode disabled" }, output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
                Assert.Equal(2, calls);
                Assert.False(DevMode.EnabledOrEditor);
            }
            finally
            {
                // Changed is static, so the handler is removed even when an assertion throws.
                DevMode.Changed -= callback;
            }
        }

        [Fact]
        public void DevModeNotifiesEveryHandlerWhenOneSubscribesAnother()
        {
            int calls = 0;
            Action counted = () => calls++;
            // Subscriber adds counted while Changed is being raised; counted misses the raise in
            // progress and runs on the next change, which gives exactly one call.
            Action subscriber = () => DevMode.Changed += counted;
            DevMode.Changed += subscriber;
            try
            {
                DevMode.Enabled = true;
                DevMode.Enabled = false;
                Assert.Equal(1, calls);
            }
            finally
            {
                DevMode.Changed -= subscriber;
                DevMode.Changed -= counted;
                DevMode.Enabled = false;
            }
        }

        [Fact]
        public void DebugShapesOfEnabledCategoriesDrawForGameCamerasWhileDevModeIsOn()
        {
            Host.Reset();
            Host.RunLoadHooks(typeof(DebugShape).Assembly);
            new GameObject("Camera").AddComponent<Camera>();
            // A scene-view camera is created too, and the assertions expect a draw for the game
            // camera only.
            new GameObject("Scene view").AddComponent<Camera>().cameraType = CameraType.SceneView;
            var mesh = new Mesh();
            var go = new GameObject("Shape");
            go.transform.position = new Vector3(1, 2, 3);
            go.transform.localScale = Vector3.one * 3;
            // Category "Nav" must match the enabled "nav" regardless of case, while "Audio" is
            // never enabled.
            var shape = go.AddComponent<DebugShape>().Set("m_mesh", mesh).Set("m_category", "Nav").Set("m_size", 2f).Set("m_color", Color.white);
            new GameObject("Other").AddComponent<DebugShape>().Set("m_mesh", mesh).Set("m_category", "Audio");
            DebugShapeRenderer.SetEnabledCategories(new List<string> { "nav" });
            try
            {
                Host.Frame();
                Assert.Empty(Drawn.Meshes);

                DevMode.Enabled = true;
                Host.Frame();
                var drawn = Assert.Single(Drawn.Meshes);
                Assert.Same(mesh, drawn.mesh);
                // Position (1, 2, 3), no rotation, and scale 3 × size 2 = 6 on each axis.
                Assert.Equal(Matrix4x4.TRS(new Vector3(1, 2, 3), Quaternion.identity, Vector3.one * 6), drawn.matrix);
                Assert.Equal(Color.white, drawn.properties.GetColor("_BaseColor"));
                Assert.Equal(CameraType.Game, drawn.camera.cameraType);

                // The list keeps its single draw through the next two frames, so neither a
                // disabled shape nor DevMode being off adds one.
                shape.enabled = false;
                Host.Frame();
                Assert.Single(Drawn.Meshes);

                shape.enabled = true;
                DevMode.Enabled = false;
                Host.Frame();
                Assert.Single(Drawn.Meshes);
            }
            finally
            {
                DevMode.Enabled = false;
                DebugShapeRenderer.SetEnabledCategories(new List<string>());
            }
        }

        [Fact]
        public void DelayedLogFlushesGatheredTextOnceWhenLongOrLateEnough()
        {
            var log = new DelayedLog(64);
            var output = ConsoleCapture.Output(() =>
            {
                log.Flush(null);
                log.Builder.Append("short");
                // Flushing an empty builder writes nothing. Then "short" is 5 characters against a
                // limit of 10 with a fresh timestamp, so it stays gathered.
                log.Flush(null, TimeOffset.Now, 10);
                log.Builder.Append(" and long enough");
                // At 21 characters the text is written, and since it appears only once in the
                // output, the builder was emptied.
                log.Flush(null, TimeOffset.Now, 10);
                log.Builder.Append("late");
                // A default timestamp is long past, so "late" is written although it is far under
                // 100 characters.
                log.Flush(null, default, 100);
            });
            Assert.Equal("short and long enough\nlate\n", output.Replace("\r", ""));
        }

        [Fact]
        public void StackTraceScopeRestoresThePreviousType()
        {
            Host.Reset();
            Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.Full);
            using (new StackTraceScope(LogType.Log, StackTraceLogType.None))
            {
                Assert.Equal(StackTraceLogType.None, Application.GetStackTraceLogType(LogType.Log));
            }
            Assert.Equal(StackTraceLogType.Full, Application.GetStackTraceLogType(LogType.Log));
        }

        [Fact]
        public void DebugBreakReturnsWithoutADebugger()
        {
            Host.Reset();
            // Adding the component must leave it active and enabled, since no debugger is attached
            // to break into.
            Assert.True(new GameObject("Break").AddComponent<DebugBreak>().isActiveAndEnabled);
        }

        [Fact]
        public void GizmoCircleAndCapsuleDrawClosedShapesOfTheRadius()
        {
            Host.Reset();
            // Radius 2 with 8 segments gives nine lines, the first of zero length; every line ends
            // 2 from the centre, and the last ends where the first starts, closing the ring.
            GizmoExtension.DrawCircle(Vector3.one, Vector3.up, 2, 8);
            Assert.Equal(9, Drawn.GizmoLines.Count);
            Assert.Equal(Drawn.GizmoLines[0].from, Drawn.GizmoLines[0].to);
            Assert.All(Drawn.GizmoLines, line => Assert.Equal(2, Vector3.Distance(line.to, Vector3.one), 3));
            Assert.True(Vector3.Distance(Drawn.GizmoLines[0].from, Drawn.GizmoLines[8].to) < 1e-4f);

            Drawn.GizmoLines.Clear();
            GizmoExtension.DrawCapsule(Vector3.zero, Vector3.up * 4, 1);
            Assert.NotEmpty(Drawn.GizmoLines);
            // A capsule of radius 1 from 0 to 4 on y has a side line of length 4, and each
            // endpoint's horizontal distance from the axis is within 1.01 of the radius.
            Assert.Contains(Drawn.GizmoLines, line => Vector3.Distance(line.from, line.to) > 3.9f);
            Assert.All(Drawn.GizmoLines, line => Assert.True(Mathf.Abs(new Vector2(line.to.x, line.to.z).magnitude - 1) < 1.01f));

            // Equal endpoints draw one sphere of the radius, and DrawCapsuleFast draws a sphere at
            // each end. GizmoSpheres was not cleared, so these three entries also show that the
            // first capsule drew no spheres.
            GizmoExtension.DrawCapsule(Vector3.one, Vector3.one, 2);
            GizmoExtension.DrawCapsuleFast(Vector3.zero, Vector3.up * 4, 1);
            Assert.Equal(new[] { (Vector3.one, 2f), (Vector3.zero, 1f), (Vector3.up * 4, 1f) }, Drawn.GizmoSpheres);
        }

        [Fact]
        public void GuiLinesAreDrawnOnlyInRepaintAndClippedToTheGroup()
        {
            Host.Reset();
            // Outside a Repaint event DrawLine records nothing.
            Event.current = new Event { type = EventType.Layout };
            GUIHelper.DrawLine(Vector2.zero, Vector2.one, Color.red);
            Assert.Empty(Drawn.GLVertices);

            Event.current = new Event { type = EventType.Repaint };
            // Inside the 10 × 10 group points are group-local: (−5, 5)–(15, 5) is cut to (0,
            // 5)–(10, 5), the line at (20, 20)–(30, 30) lies wholly outside and is dropped, and
            // (5, −5)–(5, 5) becomes (5, 0)–(5, 5).
            using (GUIHelper.BeginClipGroup(new Rect(100, 100, 10, 10)))
            {
                GUIHelper.DrawLine(new Vector2(-5, 5), new Vector2(15, 5), Color.red);
                GUIHelper.DrawLine(new Vector2(20, 20), new Vector2(30, 30), Color.red);
                Assert.True(GUIHelper.BeginLines(Color.blue));
                GUIHelper.DrawLine(new Vector2(5, -5), new Vector2(5, 5));
                GUIHelper.EndLines();
            }
            // Event.current is static, so it is cleared for later tests.
            Event.current = null;

            Assert.Equal(new[] { new Vector3(0, 5, 0), new Vector3(10, 5, 0), new Vector3(5, 0, 0), new Vector3(5, 5, 0) }, Drawn.GLVertices.Select(v => v.vertex));
            Assert.Equal(Color.red, Drawn.GLVertices[0].color);
            Assert.Equal(Color.blue, Drawn.GLVertices[3].color);
        }

        [Fact]
        public void TriangleTestSpawnsItsGridAndMeasuresTrianglesPerFrame()
        {
            Host.Reset();
            var go = new GameObject("Triangles");
            // The settings are filled in while the object is inactive, and the grid is built from
            // them on activation.
            go.SetActive(false);
            var test = go.AddComponent<TriangleTest>();
            test.Mesh = new Mesh { triangles = new int[12] };
            test.TotalCount = 5;
            test.RowSize = 3;
            test.Distance = 2;
            go.SetActive(true);

            // Five instances in rows of 3 spaced 2 apart: index 4 is row 1, column 1, at (1 × 2,
            // −1 × 2, 0) = (2, −2, 0).
            Assert.Equal(5, go.transform.childCount);
            Assert.Equal(new Vector3(2, -2, 0), go.transform.GetChild(4).position);
            Assert.Same(test.Mesh, go.transform.GetChild(4).GetComponent<MeshFilter>().sharedMesh);

            // Twelve indices make 4 triangles, so 5 × 4 × 60 = 1200 per second, and 20 per frame
            // shows as 0.00M.
            Host.Frames(90, 1 / 60f);
            Assert.Equal(5 * 4 * 60, test.TrianglesPerSecond, 0);
            Assert.Contains("Triangles per frame @60 fps: 0.00M", Drawn.Labels);
            Assert.NotEmpty(GuiUtils.LabelBoxStyle.normal.background.name);

            // A queued click on Reset is consumed during the frame and sets the measurement back
            // to NaN; deactivating later removes the spawned children.
            Drawn.Click = "Reset";
            Host.Frame(1 / 60f);
            Assert.Null(Drawn.Click);
            Assert.True(float.IsNaN(test.TrianglesPerSecond));

            go.SetActive(false);
            Host.Frame();
            Assert.Equal(0, go.transform.childCount);
        }

        [Fact]
        public void TriangleTestWithoutAMeshDrawsItsLabel()
        {
            Host.Reset();
            var test = new GameObject("Triangles").AddComponent<TriangleTest>();
            Host.Frames(90, 1 / 60f);
            Assert.Equal(0, test.MeshTriangleCount);
            Assert.Contains("Triangles per frame @60 fps: 0.00M", Drawn.Labels);
        }

        [Fact]
        public void BatchTestSpawnsColouredCubesAndMeasuresBatchesPerFrame()
        {
            Host.Reset();
            var go = new GameObject("Batches");
            go.SetActive(false);
            var test = go.AddComponent<BatchTest>();
            test.Mesh = new Mesh();
            test.TotalCount = 4;
            test.RowSize = 2;
            go.SetActive(true);

            var cube = go.transform.GetChild(3).GetComponent<UserColor>();
            Assert.Equal(new Color(0.5f, 0.01f, 0, 1), cube.Color);
            Assert.Same(cube.GetComponent<MeshRenderer>(), Assert.Single(cube.Renderers));

            Host.Frames(90, 1 / 60f);
            // One batch per cube per frame gives 4 × 60 = 240 per second, and 4 per frame shows as
            // 0.00k.
            Assert.Equal(4 * 60, test.BatchesPerSecond, 0);
            Assert.Contains("Batches per frame @60 fps: 0.00k", Drawn.Labels);
        }

        [Fact]
        public void PerformanceRunnerRunsBothTestsInTurnAndReports()
        {
            Host.Reset();
            var triangles = new GameObject("Triangles").AddComponent<TriangleTest>();
            triangles.Mesh = new Mesh { triangles = new int[6] };
            triangles.TotalCount = 2;
            var batches = new GameObject("Batches").AddComponent<BatchTest>();
            batches.Mesh = new Mesh();
            batches.TotalCount = 3;
            var runner = new GameObject("Runner").AddComponent<PerformanceTestRunner>().Set("m_triangleTest", triangles).Set("m_batchTest", batches);

            // Restart begins with the triangle test inactive; it is active after 3 s, and 7 s more
            // run both tests to the end.
            runner.Restart();
            Assert.True(runner.IsRunning);
            Assert.False(triangles.gameObject.activeSelf);
            Host.Frames(3 * 60, 1 / 60f);
            Assert.True(triangles.gameObject.activeSelf);
            Host.Frames(7 * 60, 1 / 60f);

            Assert.False(runner.IsRunning);
            // At the end vSync is 0 and the batch test is inactive; 6 indices make 2 triangles, so
            // 2 × 2 × 60 = 240 triangles and 3 × 60 = 180 batches per second.
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.False(batches.gameObject.activeSelf);
            Assert.Equal(2 * 2 * 60, runner.TrianglesPerSecond, 0);
            Assert.Equal(3 * 60, runner.BatchesPerSeconds, 0);
            Assert.Contains("Triangles per frame @60 fps: 0.00M", runner.Report);
            Assert.Contains("CPU Cores: " + Environment.ProcessorCount, runner.Report);
        }

        [DllImport("libc", SetLastError = true)]
        static extern int pipe(int[] fds);
        [DllImport("libc")]
        static extern int dup(int fd);
        [DllImport("libc")]
        static extern int dup2(int oldFd, int newFd);
        [DllImport("libc")]
        static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")]
        static extern int close(int fd);

        [Fact]
        public void ConsoleReaderQueuesRawStandardInputLinesWithoutBlocking()
        {
            var fds = new int[2];
            Assert.Equal(0, pipe(fds));
            // Fd 0 is pointed at the pipe's read end, with the original kept in savedInput for
            // finally; the read end's own descriptor is closed because fd 0 now holds it.
            int savedInput = dup(0);
            dup2(fds[0], 0);
            close(fds[0]);
            var lines = new List<string>();
            try
            {
                using var reader = new ConsoleReader();
                // FetchLine reports false at once when nothing has arrived, rather than waiting.
                Assert.False(reader.FetchLine(out string none));
                var bytes = Encoding.UTF8.GetBytes("one\r\ntwo\nthree\rfour");
                write(fds[1], bytes, (IntPtr)bytes.Length);
                // Closing the write end gives the reader end-of-file so its thread can finish;
                // Join waits up to 5000 ms.
                close(fds[1]);
                reader.ReaderThread.Join(5000);
                while (reader.FetchLine(out string line))
                {
                    lines.Add(line);
                }
            }
            finally
            {
                dup2(savedInput, 0);
                close(savedInput);
            }
            // CRLF, LF and bare CR each end a line, and the unterminated "four" is still delivered
            // at end-of-file.
            Assert.Equal(new[] { "one", "two", "three", "four" }, lines);
        }

        [DllImport("kernel32.dll")]
        static extern uint GetConsoleOutputCP();
        [DllImport("user32.dll")]
        static extern IntPtr StandInCreateWindow(IntPtr owner, bool visible, int processId);

        [Fact]
        public void ConsoleWindowOpensSetsItsEncodingAndCloses()
        {
            // SetEncoding fails while no console is open, and a second Open reports false while
            // one is already open.
            Assert.False(ConsoleWindow.SetEncoding(Encoding.UTF8));
            Assert.True(ConsoleWindow.Open());
            try
            {
                Assert.False(ConsoleWindow.Open());
                Assert.True(ConsoleWindow.SetEncoding(Encoding.UTF8));
                // After Close the output code page reads 0.
                Assert.Equal((uint)ConsoleWindow.CP_UTF8, GetConsoleOutputCP());
            }
            finally
            {
                ConsoleWindow.Close();
            }
            Assert.Equal(0u, GetConsoleOutputCP());
        }

        [Fact]
        public void MainWindowIsTheFirstVisibleUnownedWindowOfTheProcess()
        {
            // Process 7002 has an owned window, an invisible one and a visible unowned one; only
            // the last qualifies. The 7001 window serves as the owner.
            var owner = StandInCreateWindow(IntPtr.Zero, true, 7001);
            StandInCreateWindow(owner, true, 7002);
            StandInCreateWindow(IntPtr.Zero, false, 7002);
            var main = StandInCreateWindow(IntPtr.Zero, true, 7002);
            // MainWindowFinder is looked up by name, and the true argument lets Activator use its
            // non-public constructor.
            var finder = Activator.CreateInstance(typeof(GuiUtils).Assembly.GetType("Rock.Unity.Windows.MainWindowFinder"), true);
            var find = finder.GetType().GetMethod("FindMainWindow");

            Assert.Equal(main, find.Invoke(finder, new object[] { 7002 }));
            Assert.Equal(IntPtr.Zero, find.Invoke(finder, new object[] { 7003 }));
        }
    }
}
