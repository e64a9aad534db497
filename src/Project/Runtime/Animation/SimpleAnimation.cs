using System;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Playables;
using UnityEngine.Serialization;
using Rock.Unity;

public class SimpleAnimation : MonoBehaviour, INotificationReceiver
{
    [FormerlySerializedAs("PlayOnAwake")]
    [SerializeField] private bool m_playOnAwake = true;
    [FormerlySerializedAs("ResetOnAwake")]
    [SerializeField] private bool m_resetOnAwake = true;
    [FormerlySerializedAs("ResetOnDisable")]
    [SerializeField] private bool m_resetOnDisable = true;
    [NotNull]
    [SerializeField] private Animator m_animator;
    [NotNull]
    [FormerlySerializedAs("Clip")]
    [SerializeField] private AnimationClip m_clip;

    private PlayableGraph m_graph;
    private AnimationClipPlayable m_clipPlayable;
    private ScriptPlayable<PlayableFinishedCallback> m_callbackPlayable;
    private AnimationPlayableOutput m_output;

    /// <summary>
    /// Called when the animation finished playing.
    /// </summary>
    public event Action<SimpleAnimation> Finished;

    /// <summary>
    /// Returns the <see cref="M:graph"/>.
    /// </summary>
    public PlayableGraph Graph => m_graph;
    /// <summary>
    /// Returns the clip playable.
    /// </summary>
    public AnimationClipPlayable Playable => m_clipPlayable;

    /// <summary>
    /// Returns the <see cref="Animator"/>.
    /// </summary>
    public Animator Animator => m_animator;

    [Display]
    public float ClipLength => m_clip != null ? m_clip.length : 0f;

    [DisplayPlay]
    public double Duration => m_clipPlayable.GetDuration();

    /// <summary>
    /// Returns the current clip time.
    /// </summary>
    [DisplayPlay]
    public double Time { get => m_clipPlayable.IsValid() ? m_clipPlayable.GetTime() : 0.0; set => SetTime(value); }
    /// <summary>
    /// Returns the current <see cref="M:Time"/> relative to the <see cref="M:Duration"/>.
    /// </summary>
    [DisplayPlay]
    public float NormalizedTime { get => (float)(Time / Duration); set => Time = value * Duration; }

    /// <summary>
    /// Returns whether the animation is currently playing.
    /// </summary>
    [DisplayPlay]
    public bool IsPlaying => m_graph.IsValid() && m_graph.IsPlaying();

    private void Reset()
    {
        TryGetComponent(out m_animator);
    }

    private void Awake()
    {
        CreateGraph();
    }

    private void OnDestroy()
    {
        DestroyGraph();
    }

    private void OnEnable()
    {
        if (m_resetOnAwake)
        {
            m_clipPlayable.SetTime(0.0);
            m_graph.Evaluate();
        }

        if (m_playOnAwake)
        {
            Play();
        }
    }

    private void OnDisable()
    {
        Stop();

        if (m_resetOnDisable)
        {
            m_clipPlayable.SetTime(0.0);
            m_graph.Evaluate();
        }
    }

    /// <summary>
    /// Plays the animation.
    /// </summary>
    public void Play()
    {
        if (m_graph.IsValid())
        {
            m_graph.Play();
        }
    }

    /// <summary>
    /// Plays the animation if not already playing.
    /// </summary>
    public void PlayIfNotPlaying()
    {
        if (m_graph.IsValid() && !m_graph.IsPlaying())
        {
            m_clipPlayable.SetTime(0.0);
            m_graph.Play();
        }
    }

    /// <summary>
    /// Restarts the animation at a <see cref="M:Time"/> of 0.0. Will also start animation if not already playing.
    /// </summary>
    public void Restart()
    {
        if (m_graph.IsValid())
        {
            m_clipPlayable.SetTime(0.0);
            m_graph.Play();
        }
    }

    /// <summary>
    /// Stops the animation.
    /// </summary>
    public void Stop()
    {
        if (m_graph.IsValid())
        {
            m_graph.Stop();
        }
    }

    /// <summary>
    /// Can be used to manually evaluate the graph for the time duration since last frame. Useful when graph has been stopped.
    /// </summary>
    public void Evaluate()
    {
        if (m_graph.IsValid())
        {
            m_graph.Evaluate();
        }
    }

    #region Internal Methods
    private void CreateGraph()
    {
        m_graph = PlayableGraph.Create("SimpleAnimation");
        m_graph.SetTimeUpdateMode(DirectorUpdateMode.GameTime);

        m_clipPlayable = AnimationClipPlayable.Create(m_graph, m_clip);
        m_clipPlayable.SetDuration(m_clip.isLooping ? float.MaxValue : m_clip.length);

        m_callbackPlayable = PlayableFinishedCallback.Create(m_graph, m_clipPlayable, PlayableExtensions.FinishedCallback);
        m_callbackPlayable.SetPropagateSetTime(true);

        m_output = AnimationPlayableOutput.Create(m_graph, "SimpleAnimation.Output", m_animator);
        m_output.AddNotificationReceiver(this);
        m_output.SetSourcePlayable(m_callbackPlayable);
    }

    private void DestroyGraph()
    {
        if (m_graph.IsValid())
        {
            m_graph.Destroy();
        }
    }

    private void SetTime(double value)
    {
        // Graph is created
        if (m_clipPlayable.IsValid())
        {
            m_clipPlayable.SetTime(value);
        }
        // Create a temporary graph to update pose in edit mode
        else if (!Application.isPlaying)
        {
            CreateGraph();

            m_clipPlayable.SetTime(value);
            m_graph.Evaluate();

            DestroyGraph();
        }
    }
    #endregion

    #region INotificationReceiver
    void INotificationReceiver.OnNotify(Playable origin, INotification notification, object context)
    {
        if (notification == PlayableExtensions.NotificationFinished)
        {
            origin.GetGraph().Stop();

            Finished?.Invoke(this);
        }
    }
    #endregion

    #region Editor
    [Button(ButtonFlags.EditorDelayed)]
    private void Editor_Edit()
    {
        AnimatorEditorUtility.PreviewClips(m_animator, new AnimationClip[] { m_clip });
    }

    #endregion
}
