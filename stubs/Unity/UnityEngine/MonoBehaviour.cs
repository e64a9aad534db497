// Stand-in for the Unity engine's UnityEngine.MonoBehaviour: only the members that src/ calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A script: its messages (Awake, Start, Update...) are found by reflection and called by the frame runner.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_onEnableCalled;
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        /// <summary>Starts the coroutine; its first step runs before this returns.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!", this);
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            m_coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in m_coroutines.ToArray())
            {
                if (coroutine.m_routine == routine)
                {
                    coroutine.Stop();
                }
            }
        }

        /// <summary>Calls the method after time seconds (scaled time), as a message.</summary>
        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time));
        }

        private IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            ScriptRunner.SendMessage(this, methodName);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in m_coroutines.ToArray())
            {
                coroutine.Stop();
            }
        }
    }
}
