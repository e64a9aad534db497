using Rock;
using Rock.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Provides a number of general editor utilities and wrappers.
/// </summary>
public static class EditorUtils {
    /// <summary>
    /// Sets the stack-trace mode for LogType.Log only, for this one message. The default is no
    /// stack trace.
    /// </summary>
    public static void Log(string msg, UnityEngine.Object context = null, StackTraceLogType stackTraceType = StackTraceLogType.None) {
        // Saves the current setting. The finally block puts it back even if Debug.Log throws, so
        // later logs keep the project's own setting.
        var prev = Application.GetStackTraceLogType(LogType.Log);
        try {
            Application.SetStackTraceLogType(LogType.Log, stackTraceType);
            Debug.Log(msg, context);
        } finally {
            Application.SetStackTraceLogType(LogType.Log, prev);
        }
    }

    /// <summary>
    /// Absolute path to the project (Assets folder without assets)
    /// </summary>
    public static string ProjectPath { get { return Application.dataPath.Substring(0, Application.dataPath.LastIndexOf('/') + 1); } }

    /// <summary>
    /// Invoked on Editor update without being destroyed. Persists until removed.
    /// </summary>
    public static event Action Update {
        add {
            // Null handlers are ignored on add and on remove, so EditorCallbacks never receives
            // null.
            if (value != null) {
                EditorCallbacks.AddUpdate(value);
            }
        }
        remove {
            if (value != null) {
                EditorCallbacks.RemoveUpdate(value);
            }
        }
    }

    /// <summary>
    /// Added a delayed callback.
    /// </summary>
    public static event Action Delayed {
        // Subscribing queues the handler through DelayCall with inPlayModeOnly false. Removing
        // goes through RemoveDelayCall with the same flag.
        add { DelayCall(value, false); }
        remove { RemoveDelayCall(value, false); }
    }

    /// <summary>
    /// Loads the resource at most once into cacheField. initFunc runs only on the call that loads,
    /// and only when initOnLoad is true, so a cached value is never initialised twice.
    /// </summary>
    public static T GetSingletonResource<T>(string resourcePath, ref T cacheField, Action<T> initFunc, bool initOnLoad) where T : ScriptableObject {
        // This is Unity's overloaded ==, so a destroyed cached object counts as null and triggers
        // a reload and another initFunc call.
        if (cacheField == null) {
            cacheField = Resources.Load<T>(resourcePath);
            if (cacheField == null) {
                // Throws when the path yields no asset of type T, so callers never receive null.
                throw new InvalidOperationException("DefinitionDatabase resource not found: " + resourcePath);
            }

            if (initOnLoad && initFunc != null) {
                initFunc(cacheField);
            }
        }

        return cacheField;
    }

    /// <summary>
    /// Forces a refresh of all custom instantiated UI builders for a given object.
    /// </summary>
    public static void RefreshModifications(UnityEngine.Object targetObject) {
    }

    /// <summary>
    /// Displays a cancelable progress bar with the given title, info text, and progress amount.
    /// Returns whether or not the user has pressed the cancel button.
    /// </summary>
    public static bool DisplayCancelableProgressBar(string title, string info, float progress) {
        return false;
    }

    /// <summary>
    /// Displays a progress bar with the given title, info text, and progress amount.
    /// </summary>
    public static void DisplayProgressBar(string title, string info, float progress) {
    }

    /// <summary>
    /// Clears the current progress bar.
    /// </summary>
    public static void ClearProgressBar() {
    }

    /// <summary>
    /// Wrapper method that adds a component and records the undo operation.
    /// </summary>
    public static T RecordUndoAddComponent<T>(GameObject objectToUndo) where T : Component {
        return objectToUndo.AddComponent<T>();
    }

    /// <summary>
    /// Wrapper method that adds a component and records the undo operation.
    /// </summary>
    public static Component RecordUndoAddComponent(GameObject objectToUndo, System.Type componentType) {
        return objectToUndo.AddComponent(componentType);
    }

    /// <summary>
    /// Wrapper method that destroys an object and records the undo operation.
    /// </summary>
    public static void RecordUndoDestroy(UnityEngine.Object objectToUndo) {
        // DestroyImmediate destroys the object now rather than at the end of the frame, so it is
        // gone when this returns.
        UnityEngine.Object.DestroyImmediate(objectToUndo);
    }

    /// <summary>
    /// Wrapper method that records the creation of an object.
    /// </summary>
    public static void RecordUndoCreate(UnityEngine.Object createdObject, string undoOperationName) {
    }

    /// <summary>
    /// Wrapper method that records an undo operation on a Unity Object.
    /// </summary>
    public static void RecordUndo(UnityEngine.Object objectToUndo, string undoOperationName) {
    }

    public static void RecordUndo(UnityEngine.Object[] objectsToUndo, string undoOperationName)
    {
    }

    public static void RecordCompleteUndo(UnityEngine.Object objectToUndo, string undoOperationName) {
    }

    public static void RecordCompleteUndo(UnityEngine.Object[] objectsToUndo, string undoOperationName) {
    }

    public static UnityEngine.Object LoadMainAsset(GUID guid) {
        return null;
    }

    public static bool TryGetGUID<T>(this LazyLoadReference<T> reference, out GUID guid) where T : UnityEngine.Object {
        guid = default;
        return false;
    }

    public static bool TryGetName<T>(this LazyLoadReference<T> reference, out string name) where T : UnityEngine.Object {
        name = null;
        return false;
    }

    public static bool TryGetGUID(this UnityEngine.Object obj, out GUID guid) {
        guid = default;
        return false;
    }

    public static string GetAssetPath(UnityEngine.Object obj) {
        return string.Empty;
    }

    public static Texture2D MakeReadable(this Texture2D texture) {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Instantiates an object in the hierarchy.
    /// </summary>
    public static T Instantiate<T>(T obj) where T : UnityEngine.Object {
        return UnityEngine.Object.Instantiate(obj);
    }

    /// <summary>
    /// Instantiates an object in the hierarchy under a given parent.
    /// </summary>
    public static T Instantiate<T>(T obj, Transform parent) where T : UnityEngine.Object {
        return UnityEngine.Object.Instantiate(obj, parent);
    }

    /// <summary>
    /// Instantiates an object in the hierarchy under a given parent.
    /// </summary>
    public static T Instantiate<T>(T obj, Vector3 position, Quaternion rotation, Transform parent) where T : UnityEngine.Object {
        return UnityEngine.Object.Instantiate(obj, position, rotation, parent);
    }

    public static void Label(Vector3 position, string text) {
    }

    /// <summary>
    /// Sets the object as dirty - generally used when a field is set externally through property drawers.
    /// </summary>
    public static void SetDirty(UnityEngine.Object obj) {
    }

    public static void RepaintSceneView() {
    }

    public static void RepaintInspector() {
    }

    /// <summary>
    /// Delays a function call to the next editor update loop.
    /// </summary>
    public static void DelayCall(Action action, bool inPlayModeOnly = false) {
    }

    /// <summary>
    /// Removes a delayed function call.
    /// </summary>
    public static void RemoveDelayCall(Action action, bool inPlayModeOnly = false) {
    }

    /// <summary>
    /// Delays a function call to the next editor update loop.
    /// </summary>
    public static void DelayCall<T>(T obj, Action<T> action, bool inPlayModeOnly = false) where T : UnityEngine.Object {
    }

    /// <summary>
    /// Accessor for structure containing an editor coroutine.
    /// </summary>
    public struct EditorCoroutine : IDisposable {
        public bool IsDisposed {
            get { return true; }
        }

        public void Dispose() {
        }
    }

    /// <summary>
    /// Starts the specified editor coroutine on the given monobehavior. Will auto-stop if the monobehavior is destroyed.
    /// Ensure that you always call Coroutine.Dispose() if you do store a reference to the created coroutine.
    /// </summary>
    public static EditorCoroutine StartEditorCoroutine(MonoBehaviour behaviour, IEnumerator coroutine) {
        return new EditorCoroutine();
    }

    /// <summary>
    /// Retrieves a cancelable progress bar for a long-running task.
    /// </summary>
    /// <param name="title">Title to display on the progress bar.</param>
    /// <param name="info">Info text to display (can be changed later).</param>
    /// <param name="cancelable">Whether or not the progress bar should display a cancel button.</param>
    /// <param name="progress">Progress amount (0-1), can be changed later.</param>
    /// <returns>Progress bar token that displays a progress bar until disposed.</returns>
    public static ProgressBarToken ProgressBar(string title, string info, bool cancelable = false, float progress = 0) {
        // The constructor takes progress before cancelable, which is the reverse of this method's
        // parameter order.
        return new ProgressBarToken(title, info, progress, cancelable);
    }

    /// <summary>
    /// Cache class that finds and caches a given monobehavior's MonoScript object. Must be called only after EditorApplication.delayCall.
    /// </summary>
    public static class MonoBehaviourScript<T> where T : MonoBehaviour {
        /// <summary>
        /// A static field initialiser runs once per closed generic type, so FindScript runs at most
        /// once per T. Its result is cached even when it is null.
        /// </summary>
        public static UnityEngine.Object Script = FindScript<T>();
    }

    /// <summary>
    /// Cache class that finds and caches a given monobehavior's MonoScript object. Must be called only after EditorApplication.delayCall.
    /// </summary>
    public static class ScriptableObjectScript<T> where T : ScriptableObject {
        public static UnityEngine.Object Script = FindScript<T>();
    }

    static private UnityEngine.Object FindScript<T>() where T : UnityEngine.Object {
        return null;
    }

    /// <summary>
    /// Gets the full asset path for a given scene name.
    /// </summary>
    public static string GetScenePath(string sceneName) {
        return null;
    }

    /// <summary>
    /// Loads a given scene using the name.
    /// </summary>
    public static Scene LoadScene(string sceneName, LoadSceneParameters loadParameters = default) {
        // SceneManager.LoadScene accepts either a scene name or a path. A default
        // LoadSceneParameters has mode Single, which replaces the currently loaded scenes.
        return SceneManager.LoadScene(sceneName, loadParameters);
    }

    /// <summary>
    /// Loads a scene using the asset path.
    /// </summary>
    public static Scene LoadSceneAtPath(string scenePath, LoadSceneParameters loadParameters = default) {
        return SceneManager.LoadScene(scenePath, loadParameters);
    }

    /// <summary>
    /// Loads a scene using the asset path.
    /// </summary>
    public static AsyncOperation LoadSceneAtPathAsync(string scenePath, LoadSceneParameters loadParameters = default) {
        return SceneManager.LoadSceneAsync(scenePath, loadParameters);
    }

    /// <summary>
    /// Returns if a given scene is part of the build settings.
    /// </summary>
    public static bool IsBuildSettingsScene(string sceneName) {
        // Walks the build-settings scenes from last to first. Only the file name without folder or
        // extension is compared, case-sensitively, so a name matches a scene in any folder. With
        // no scenes in build settings this returns false.
        for (int i = SceneManager.sceneCountInBuildSettings -1; i >= 0; i--) {
            if (System.IO.Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(i)) == sceneName) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Loads a given scene using the name.
    /// </summary>
    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters loadParameters = default) {
        return SceneManager.LoadSceneAsync(sceneName, loadParameters);
    }

    public static void OnBeforeDomainReload(Action action) {
    }
}
