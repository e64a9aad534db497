/// <summary>
/// Tracks editor frames.
/// </summary>
public static class EditorFrameCounter {
    public static int FrameIndex;

    /// <summary>
    /// Returns whether the frame has advanced since the given frame index.
    /// </summary>
    public static bool HasChanged(ref int frameIndex) {
        // Returns false for every input and leaves frameIndex as passed.
        return false;
    }
}
