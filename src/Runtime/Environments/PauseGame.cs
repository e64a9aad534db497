/*
 * While enabled in a singleplayer session, each frame freezes game time and pauses all audio,
 * writing each only when it differs. Disabling the component restores a time scale of 1 and
 * unpauses audio, whatever the session type.
 */
using UnityEngine.Networking;

namespace UnityEngine
{
    public class PauseGame : MonoBehaviour
    {
        private void Update()
        {
            if (isActiveAndEnabled && NetworkManager.IsSingleplayer)
            {
                if (Time.timeScale != 0)
                    Time.timeScale = 0;
            
                if (!AudioListener.pause)
                    AudioListener.pause = true;
            }
        }

        private void OnDisable()
        {
            Time.timeScale = 1;
            AudioListener.pause = false;
        }
    }
}
