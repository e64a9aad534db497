using UnityEngine;
using static UnityEngine.UnityObjectExtensions;

public abstract class UiScreenManager<T> : UiScreenManager where T : UiScreenManager<T> {
    static T m_instance;
    
    /// <summary>
    /// Returns whether manager instance is loaded/created
    /// </summary>
    public static bool IsInitialized => m_instance != null;
    
    /// <summary>
    /// Returns instance of manager, does not create new instance if not present, but returns null instead
    /// </summary>
    public static T Instance {
        get {
            if (m_instance == null) {
                Debug.LogError(typeof(T).Name + " not found in scene");
            }
            return m_instance;
        }
    }
    
    protected override void Awake() {
        base.Awake();
        if (m_instance == null) {
            m_instance = (T)this;
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        if (m_instance == this) {
            m_instance = null;
        }
    }
}
