/*
 * Plays VideoClips through a VideoPlayer into a RawImage by way of a RenderTexture this component
 * owns. The texture is created when first needed at the clip's size, resized when a clip of
 * another size arrives, released on disable and destroyed with the component. The early execution
 * order runs its OnEnable ahead of default-order scripts.
 */
using Rock.Unity;
using UnityEngine;
using UnityEngine.Experimental.Rendering;
using UnityEngine.UI;
using UnityEngine.Video;

[DefaultExecutionOrder(-1000)]
public class UiVideoPlayer : MonoBehaviour
{
    [SerializeField, NotNull]
    private RawImage m_target;
    [SerializeField, NotNull]
    private VideoPlayer m_player;

    private RenderTexture m_renderTexture;

    void OnDestroy()
    {
        Destroy(m_renderTexture);
        m_renderTexture = null;
    }

    void OnEnable()
    {
        UpdateRenderTexture();
    }

    void OnDisable()
    {
        if (m_renderTexture != null)
            m_renderTexture.Release();
    }

    public void Play(VideoClip clip)
    {
        m_player.clip = clip;

        UpdateRenderTexture();

        // A null clip stops playback and leaves the texture as it was.
        if (clip != null)
            m_player.Play();
        else
            m_player.Stop();
    }

    public void UpdateRenderTexture()
    {
        if (m_player.clip != null)
        {
            if (m_renderTexture == null)
            {
                // Target and player are wired to the texture only here, because later size changes
                // resize this same texture object.
                m_renderTexture = new RenderTexture((int)m_player.clip.width, (int)m_player.clip.height, 0, DefaultFormat.LDR);
                m_target.texture = m_renderTexture;
                m_player.targetTexture = m_renderTexture;
            }
            else
            {
                if (m_renderTexture.width != m_player.clip.width || m_renderTexture.height != m_player.clip.height)
                {
                    // The texture is released first because a created RenderTexture cannot change
                    // size, then recreated at the new size.
                    m_renderTexture.Release();
                    m_renderTexture.width = (int)m_player.clip.width;
                    m_renderTexture.height = (int)m_player.clip.height;
                    m_renderTexture.Create();
                }
            }
        }
    }
}
