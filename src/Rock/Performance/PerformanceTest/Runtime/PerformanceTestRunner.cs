/*
 * Runs a GPU benchmark as a coroutine: after a one-second pause it enables the triangle test, lets
 * it settle, restarts it and samples its rate three seconds later, then repeats this with the
 * batch test and formats both rates with hardware details into a text report. Callers poll
 * IsRunning, Progress and Report, and Restart starts the sequence.
 */
using System.Collections;
using System.Text;
using Rock.Unity;
using Unity.Kit;
using UnityEngine;

public class PerformanceTestRunner : MonoBehaviour
{
    /// <summary>
    /// Sum of the realtime waits in Run, 1 + 1 + 3 + 1 + 3 seconds, so Progress reaches 1 as the
    /// run ends.
    /// </summary>
    const float Duration = 9;

    [NotNull, SerializeField]
    TriangleTest m_triangleTest = default;

    [NotNull, SerializeField]
    BatchTest m_batchTest = default;

    bool m_isRunning;

    float m_trianglesPerSecond;
    float m_batchesPerSecond;
    string m_report;
    TimeOffset m_testStart;

    public bool IsRunning => m_isRunning;
    /// <summary>
    /// Elapsed time over Duration, clamped to [0,1]; for example 4.5 seconds after the start gives
    /// 0.5.
    /// </summary>
    public float Progress => Mathf.Clamp01((TimeOffset.Now - m_testStart).SecondsF / Duration);
    public string Report => m_report;
    public float TrianglesPerSecond => m_trianglesPerSecond;
    public float BatchesPerSeconds => m_batchesPerSecond;

    public void Restart()
    {
        // With vertical sync off, frames can exceed the display refresh rate, so the tests are not
        // capped by it.
        QualitySettings.vSyncCount = 0;
        m_triangleTest.gameObject.SetActive(false);
        m_batchTest.gameObject.SetActive(false);
        // Stopping any earlier run first keeps two sequences from toggling the same test objects
        // at once.
        StopAllCoroutines();
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        m_isRunning = true;
        m_testStart = TimeOffset.Now;
        m_report = null;
        m_trianglesPerSecond = 0;
        m_batchesPerSecond = 0;

        yield return new WaitForSecondsRealtime(1);

        // Triangle test

        m_triangleTest.gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(1);

        m_triangleTest.Restart();
        yield return new WaitForSecondsRealtime(3f);
        m_trianglesPerSecond = m_triangleTest.TrianglesPerSecond;

        m_triangleTest.gameObject.SetActive(false);

        // Batch test

        m_batchTest.gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(1);

        m_batchTest.Restart();
        yield return new WaitForSecondsRealtime(3f);
        m_batchesPerSecond = m_batchTest.BatchesPerSecond;

        m_batchTest.gameObject.SetActive(false);

        // Done

        m_isRunning = false;
        m_report = CreateReport();
    }

    public string CreateReport()
    {
        return CreateReport(m_trianglesPerSecond, m_batchesPerSecond);
    }

    public static string CreateReport(float trianglesPerSecond, float batchesPerSecond)
    {
        var report = new StringBuilder(128);
        report.AppendFormat("GPU: {0}", SystemInfo.graphicsDeviceName).AppendLine();
        report.AppendFormat("GPU Memory: {0} MB", SystemInfo.graphicsMemorySize).AppendLine();
        report.AppendFormat("CPU: {0}", SystemInfo.processorType).AppendLine();
        report.AppendFormat("CPU Cores: {0}", SystemInfo.processorCount).AppendLine();
        report.AppendFormat("CPU Frequency: {0} Mhz", SystemInfo.processorFrequency).AppendLine();
        report.AppendFormat("Resolution: {0}x{1}", Screen.width, Screen.height).AppendLine();
        // The per-second rate is divided by 60 frames and by a million; 120,000,000 triangles per
        // second prints 2.00M.
        report.AppendFormat("Triangles per frame @60 fps: {0:0.00}M", trianglesPerSecond / 60 / 1000000).AppendLine();
        report.AppendFormat("Batches per frame @60 fps: {0:0.00}k", batchesPerSecond / 60 / 1000).AppendLine();
        return report.ToString();
    }
}
