/// <summary>
/// Token that holds the state of active cancelable progress bar. Use
/// <see cref="EditorUtils"/> to create an instance.
/// </summary>
public struct ProgressBarToken : System.IDisposable {
    private string m_title;
    private string m_info;
    private float m_progress;
    private bool m_cancelable;

    public string Title {
        get { return m_title; }
        set {
            m_title = value;
            Display();
        }
    }

    public string Info {
        get { return m_info; }
        set {
            m_info = value;
            Display();
        }
    }

    public float Progress {
        get { return m_progress; }
        set {
            m_progress = value;
            Display();
        }
    }

    public bool IsCancelable {
        get { return m_cancelable; }
        set {
            m_cancelable = value;
            Display();
        }
    }

    public ProgressBarToken(string title, string info, float progress, bool cancelable) {
        m_title = title;
        m_info = info;
        m_progress = progress;
        m_cancelable = cancelable;
        Display();
    }

    /// <summary>
    /// Updates the progress.
    /// </summary>
    /// <param name="progress">Updated progress.</param>
    public void SetProgress(float progress) {
        m_progress = progress;
        Display();
    }

	/// <summary>
    /// Updates the progress bar's info text and progress.
    /// </summary>
    /// <param name="info">Updated info text.</param>
    /// <param name="progress">Updated progress.</param>
	public void Update(string info, float progress) {
		m_info = info;
		m_progress = progress;
        Display();
	}

	/// <summary>
    /// Updates the progress bar's title, info text, and progress.
    /// </summary>
    /// <param name="title">Updated title.</param>
    /// <param name="info">Updated info text.</param>
    /// <param name="progress">Updated progress.</param>
	public void Update(string title, string info, float progress) {
		m_title = title;
		m_info = info;
		m_progress = progress;
        Display();
    }

    private void Display() {
    }

    public void Dispose() {
    }
}
