/*
 * Saves Unity game objects and their components into data objects serialized with Json.NET, and
 * loads them back. PersistentContext holds the state of one save or load session; its Save and
 * Load wrap the work in a UseToken that makes the context Current and resets it afterwards, so the
 * extension methods that go through PersistentContext.Current only work inside such a session.
 * Each persistent component is saved and loaded through PersistenceComponentHelper, which uses
 * reflection to find the component's data type and caches a typed helper per component type. A
 * load runs in phases: it indexes scene objects by GUID, then loads objects and matches component
 * data to components (adding registered components where none match), then runs queued late-load
 * callbacks that may resolve references to other objects, then post-load callbacks and the
 * PostLoad event. PersistenceJsonExtensions reads and writes the data to files or strings with
 * JsonSettings.Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Rock;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

// ReSharper disable UnusedTypeParameter

#region PersistenceComponentHelper

public static class PersistenceComponentHelper
{
    /// <summary>
    /// Static cache keyed by the concrete behaviour type, shared by every context; the reflection
    /// in GetHelper runs once per type.
    /// </summary>
    private static readonly Dictionary<Type, Helper> m_helpers = new Dictionary<Type, Helper>(64);

    private static Helper GetHelper(IPersistentBehaviour behaviour)
    {
        Type type = behaviour.GetType();
        if (!m_helpers.TryGetValue(type, out Helper helper))
        {
            Type dataType = null;
            // The data type comes from the closed IPersistentBehaviourBase<T> interfaces; when
            // there are several, a later T replaces the current choice only if t.Is(dataType)
            // holds.
            foreach (Type i in type.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IPersistentBehaviourBase<>))
                {
                    Type t = i.GetGenericArguments()[0];
                    if (dataType == null || t.Is(dataType))
                        dataType = t;
                }
            }

            // Helper<TData> requires a DataComponent with a parameterless constructor, so
            // MakeGenericType fails for any other type, and it also fails when no matching
            // interface was found and dataType is still null.
            helper = (Helper) Activator.CreateInstance(typeof(Helper<>).MakeGenericType(dataType));
            m_helpers[type] = helper;
        }

        return helper;
    }

    /// <summary>
    /// Returns null when the behaviour's save condition refuses the save; SaveGameObject then
    /// leaves that component out.
    /// </summary>
    public static DataComponent Save(this IPersistentBehaviour behaviour)
    {
        DataComponent data = null;
        GetHelper(behaviour).Save(behaviour, ref data);
        return data;
    }

    /// <summary>
    /// Returns false when the data is not of the helper's data type, so the caller can offer it to
    /// another component.
    /// </summary>
    public static bool Load(this IPersistentBehaviour behaviour, DataComponent data, out bool invokeLateLoad)
    {
        return GetHelper(behaviour).Load(behaviour, data, out invokeLateLoad);
    }

    public static void LateLoad(this IPersistentBehaviour behaviour, DataComponent data)
    {
        GetHelper(behaviour).LateLoad(behaviour, data);
    }

    private abstract class Helper
    {
        public abstract bool Load(IPersistentBehaviour behaviour, DataComponent data, out bool invokeLateLoad);

        public abstract void LateLoad(IPersistentBehaviour behaviour, DataComponent data);

        public abstract bool Save(IPersistentBehaviour behaviour, ref DataComponent data);
    }

    private class Helper<TData> : Helper where TData : DataComponent, new()
    {
        public override bool Load(IPersistentBehaviour behaviourObj, DataComponent data, out bool invokeLateLoad)
        {
            // The as-cast also accepts subclasses of TData, so a component whose data type is a
            // base class claims derived data too.
            var typedData = data as TData;
            if (typedData != null)
            {
                if (behaviourObj is IPersistentBehaviour<TData> behaviour)
                {
                    // The data counts as consumed even when the behaviour only implements the base
                    // interface or its Load throws; the exception is logged against the behaviour
                    // and not passed on.
                    try
                    {
                        behaviour.Load(typedData);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, behaviourObj as Object);
                    }
                }

                invokeLateLoad = behaviourObj is IPersistentBehaviourLateLoad<TData>;
                return true;
            }

            invokeLateLoad = false;
            return false;
        }

        /// <summary>
        /// Called only for pairs that Load queued with invokeLateLoad set, so the cast matches the
        /// check made there.
        /// </summary>
        public override void LateLoad(IPersistentBehaviour behaviourObj, DataComponent data)
        {
            try
            {
                ((IPersistentBehaviourLateLoad<TData>) behaviourObj).LateLoad(data as TData);
            }
            catch (Exception e)
            {
                Debug.LogException(e, behaviourObj as Object);
            }
        }

        public override bool Save(IPersistentBehaviour behaviourObj, ref DataComponent data)
        {
            // This cast is valid because TData was taken from this interface in GetHelper.
            var behaviour = (IPersistentBehaviourBase<TData>) behaviourObj;
            if (behaviour.TryCast(out IPersistentSaveCondition saveCondition) && !saveCondition.ShouldSave())
            {
                data = null;
                return false;
            }

            // An existing instance of the right type is filled in place; the Save extension always
            // passes null, so it gets a new TData.
            var typedData = data as TData;
            if (typedData == null)
                typedData = new TData();

            behaviour.Save(typedData);
            data = typedData;

            return true;
        }
    }
}
#endregion

#region PersistenceExtensions

/// <summary>
/// Thin wrappers that route to PersistentContext.Current; everything except the standalone methods
/// needs an active session.
/// </summary>
public static class PersistenceExtensions
{
    public static void Save<TData>(this GameObject obj, ref TData result, string objectId)
        where TData : DataGameObject, new()
    {
        PersistentContext.Current.SaveGameObject(obj, ref result, objectId);
    }

    /// <summary>
    /// objectId follows SaveGameObject's rule: null means the object name, an empty string means no
    /// id.
    /// </summary>
    public static DataGameObject Save(this GameObject obj, string objectId)
    {
        DataGameObject data = null;
        Save(obj, ref data, objectId);
        return data;
    }

    public static void Load(this GameObject obj, DataGameObject data)
    {
        PersistentContext.Current.LoadGameObject(obj, data);
    }
    
    /// <summary>
    /// The prefab's serialized id becomes the ObjectId, which GetPrefab and InstantiateLoad turn
    /// back into the prefab; a null obj leaves result unchanged.
    /// </summary>
    public static void Save<TData>(this ExposedPrefab obj, ref TData result) where TData : DataInstantiatedPrefab, new()
    {
        if (obj != null)
            obj.gameObject.Save(ref result, ExposedPrefab.Serialize(obj));
    }
    
    public static ExposedPrefab GetPrefab(this DataInstantiatedPrefab data)
    {
        if (data == null)
            return null;

        return ExposedPrefab.Deserialize(data.ObjectId);
    }
    
    public static ExposedPrefab InstantiateLoad(this DataInstantiatedPrefab data, Transform parent, Vector3 position = default, Quaternion rotation = default)
    {
        if (data != null)
        {
            var prefab = ExposedPrefab.Deserialize(data.ObjectId);
            if (prefab != null)
            {
                // A default Quaternion is all zeros and not a valid rotation, so omitting the
                // argument gives identity; the drawback is that a caller cannot pass all zeros on
                // purpose.
                if (rotation.Equals(default(Quaternion))) rotation = Quaternion.identity;
                // The clone is loaded right after Instantiate, so its data is applied in the same
                // call that creates it.
                ExposedPrefab obj = UnityEngine.Object.Instantiate(prefab, position, rotation, parent);
                obj.gameObject.Load(data);
                return obj;
            }
        }

        // Null is returned both for null data and for an id that does not resolve to a prefab.
        return null;
    }

    public static DataGameObject SaveStandalone(this GameObject obj, string objectId)
    {
        return GameObjectSaver.Save(obj, objectId);
    }

    public static void LoadStandalone(this GameObject obj, DataGameObject data)
    {
        GameObjectSaver.Load(obj, data);
    }

    public static void LoadStandalone<T>(T data, Action<T> loadAction)
    {
        // Wraps loadAction in a DynamicSaver and runs it through the Load of a fresh context, so a
        // context is Current while the saver loads and the late-load and post-load phases follow.
        var saver = new DynamicSaver<T>
        {
            Action = loadAction
        };

        new PersistentContext().Load(saver, data);
    }

    public static ObjectReference SaveReference(this GameObject obj)
    {
        return PersistentContext.Current.SaveReference(obj);
    }

    public static GameObject LoadReference(this ObjectReference reference)
    {
        return PersistentContext.Current.LoadReference(reference);
    }

    public static bool TryLoadReference(this ObjectReference reference, out GameObject gameObject)
    {
        // Passing false suppresses the missing-reference log, because a miss is an expected result
        // here.
        gameObject = PersistentContext.Current.LoadReference(reference, false);
        return gameObject != null;
    }

    public static ObjectReference SaveReference(this Component obj)
    {
        return PersistentContext.Current.SaveReference(obj != null ? obj.gameObject : null);
    }

    public static T LoadReference<T>(this ObjectReference reference) where T : Component
    {
        return PersistentContext.Current.LoadReference(reference).TryGetComponentSafe<T>();
    }

    public static bool TryLoadReference<T>(this ObjectReference reference, out T result) where T : Component
    {
        return PersistentContext.Current.LoadReference(reference, false).TryGetComponentSafe(out result);
    }

    public static DataSceneObject SaveSceneObject(this GameObject obj)
    {
        return PersistentContext.Current.SaveSceneObject(obj);
    }

    public static DataSceneObject SaveSceneObject(this SceneObjectIdentifier idComponent)
    {
        return PersistentContext.Current.SaveSceneObject(idComponent);
    }

    public static SceneObjectIdentifier LoadSceneObject(this DataSceneObject data)
    {
        return PersistentContext.Current.LoadSceneObject(data);
    }
}

#endregion

#region PersistenceJsonExtensions

public static class PersistenceJsonExtensions
{
    /// <summary>
    /// Reads only the leading root properties that belong to DataSceneBase, or that start with "$",
    /// and stops at the first other property, so the rest of a large file is never parsed. For
    /// example, with {"$type":…,"Name":…,"Objects":[…]}, where Objects is not a DataSceneBase
    /// property, only $type and Name are copied.
    /// </summary>
    public static DataSceneBase ReadSceneBaseData(string path)
    {
        var serializer = JsonSerializer.Create(JsonSettings.Save);
        var contract = (JsonObjectContract) serializer.ContractResolver.ResolveContract(typeof(DataSceneBase));
        using (var sr = new StreamReader(path))
        using (var reader = new JsonTextReader(sr))
        using (var writer = new JTokenWriter())
        {
            // Copied from JObject.ReadFrom
            reader.Check(JsonToken.StartObject);
            // Matching tokens are copied into a JTokenWriter, and the finished object is then
            // populated into a new DataSceneBase with the same serializer settings.
            writer.WriteToken(JsonToken.StartObject);

            while (reader.ReadWithoutComments() && reader.TokenType != JsonToken.EndObject)
            {
                reader.Check(JsonToken.PropertyName);
                string name = (string) reader.Value;

                if (!name.StartsWith("$") && !contract.Properties.Contains(name))
                    break;

                // The first WriteToken copies only the property name; Read moves to the value, and
                // the second copies the whole value with its children, leaving the reader on its
                // last token for the next loop.
                writer.WriteToken(reader, true);
                reader.Read();
                writer.WriteToken(reader, true);
            }

            // The object is closed by hand because the loop may stop early, before the reader
            // reaches the file's own EndObject.
            writer.WriteToken(JsonToken.EndObject);

            var result = new DataSceneBase();
            serializer.Populate(new JTokenReader(writer.Token), result);
            return result;
        }
    }

    public static JObject ReadFromFileLinq(string path)
    {
        using (var sr = new StreamReader(path))
        using (var reader = new JsonTextReader(sr))
        {
            SetSettings(reader, JsonSettings.Save);
            // Comments and line info are kept, and a repeated property replaces the earlier one;
            // the cast throws if the root is not an object.
            return (JObject) JToken.ReadFrom(reader, new JsonLoadSettings()
            {
                CommentHandling = CommentHandling.Load,
                DuplicatePropertyNameHandling = DuplicatePropertyNameHandling.Replace,
                LineInfoHandling = LineInfoHandling.Load,
            });
        }
    }

    public static void WriteToFileLinq(JObject data, string path)
    {
        // StreamWriter(path) overwrites any existing file.
        using (var sr = new StreamWriter(path))
        using (var writer = new JsonTextWriter(sr))
        {
            SetSettings(writer, JsonSettings.Save);
            data.WriteTo(writer);
        }
    }


    /// <summary>
    /// Copied from JsonConvert.PopulateObject
    /// </summary>
    public static void SetSettings(JsonReader reader, JsonSerializerSettings settings)
    {
        // A bare reader used without a JsonSerializer does not pick up these settings, so they are
        // copied here for the LINQ read to parse like the serializer would.
        reader.Culture = settings.Culture;
        reader.DateFormatString = settings.DateFormatString;
        reader.DateParseHandling = settings.DateParseHandling;
        reader.DateTimeZoneHandling = settings.DateTimeZoneHandling;
        reader.FloatParseHandling = settings.FloatParseHandling;
        reader.MaxDepth = settings.MaxDepth;
    }

    /// <summary>
    /// Copied from JsonConvert.SerializeObject
    /// </summary>
    public static void SetSettings(JsonWriter writer, JsonSerializerSettings settings)
    {
        // Same idea for writers, so WriteToFileLinq formats output like the serializer-based
        // writers.
        writer.Culture = settings.Culture;
        writer.DateFormatHandling = settings.DateFormatHandling;
        writer.DateFormatString = settings.DateFormatString;
        writer.DateTimeZoneHandling = settings.DateTimeZoneHandling;
        writer.FloatFormatHandling = settings.FloatFormatHandling;
        writer.Formatting = settings.Formatting;
        writer.StringEscapeHandling = settings.StringEscapeHandling;
    }

    public static Data ReadFromFile(string path)
    {
        var serializer = JsonSerializer.Create(JsonSettings.Save);
        using (var sr = new StreamReader(path))
        using (var reader = new JsonTextReader(sr))
        {
            return serializer.Deserialize<Data>(reader);
        }
    }

    public static void WriteToFile(this Data data, string path)
    {
        var serializer = JsonSerializer.Create(JsonSettings.Save);
        using (var sr = new StreamWriter(path))
        using (var writer = new JsonTextWriter(sr))
        {
            // Passing typeof(Data) gives the serializer the root's declared type, which Json.NET
            // compares against when deciding whether to write a type name under
            // TypeNameHandling.Auto.
            serializer.Serialize(writer, data, typeof(Data));
        }
    }

    public static Data ReadFromString(this string jsonString)
    {
        var serializer = JsonSerializer.Create(JsonSettings.Save);
        using (var sr = new StringReader(jsonString))
        using (var reader = new JsonTextReader(sr))
        {
            return serializer.Deserialize<Data>(reader);
        }
    }

    public static string WriteToString(this Data data)
    {
        var serializer = JsonSerializer.Create(JsonSettings.Save);
        using (var sw = new StringWriter())
        using (var writer = new JsonTextWriter(sw))
        {
            serializer.Serialize(writer, data, typeof(Data));
            return sw.GetStringBuilder().ToString();
        }
    }

    /// <summary>
    /// Generic counterparts for payloads other than Data, using the same settings.
    /// </summary>
    public static T ReadFromString<T>(string jsonString)
    {
        var serializer = JsonSerializer.Create(JsonSettings.Save);
        using (var sr = new StringReader(jsonString))
        using (var reader = new JsonTextReader(sr))
        {
            return serializer.Deserialize<T>(reader);
        }
    }

    public static string WriteToString<T>(T data)
    {
        var serializer = JsonSerializer.Create(JsonSettings.Save);
        using (var sw = new StringWriter())
        using (var writer = new JsonTextWriter(sw))
        {
            serializer.Serialize(writer, data, typeof(T));
            return sw.GetStringBuilder().ToString();
        }
    }
}
#endregion

#region PersistentContext

public class PersistentContext
{
    /// <summary>
    /// Maps an exact data component type to the component type that LoadGameObject adds when no
    /// existing component accepts that data; it is static and shared by all contexts.
    /// </summary>
    private static readonly Dictionary<Type, Type> m_autoAddComponents = new Dictionary<Type, Type>();
    /// <summary>
    /// Set only by UseToken, which restores the previous value when it ends, so sessions nest.
    /// </summary>
    private static PersistentContext m_current = null;

    /// <summary>
    /// Save side: each object maps to its saved data and reference id. An entry can have an id but
    /// no data (referenced but not saved) or data with id 0 (saved but never referenced).
    /// </summary>
    private Dictionary<GameObject, ReferenceInfo> m_savedObjects = new Dictionary<GameObject, ReferenceInfo>(64);
    /// <summary>
    /// Ids start at 1, so 0 always means no dynamic reference.
    /// </summary>
    private int m_lastSaveReferenceId = 0;

    /// <summary>
    /// Load side: reference id to loaded object, filled by TrackLoadedObject.
    /// </summary>
    private Dictionary<int, GameObject> m_loadedObjects = new Dictionary<int, GameObject>(64);
    private Dictionary<GUID, SceneObjectIdentifier> m_sceneObjects = new Dictionary<GUID, SceneObjectIdentifier>(64);

    /// <summary>
    /// Static scratch lists reused by PopulateSceneObjects.
    /// </summary>
    private static List<GameObject> m_tmpObjects = new List<GameObject>(64);
    private static List<SceneObjectIdentifier> m_tmpSceneIds = new List<SceneObjectIdentifier>(64);

    /// <summary>
    /// Behaviour and data pairs whose LateLoad runs after the saver's Load has placed every object.
    /// </summary>
    private List<Pair<IPersistentBehaviour, DataComponent>> m_lateLoad =
        new List<Pair<IPersistentBehaviour, DataComponent>>(16);

    /// <summary>
    /// True during the late phase; LoadReference needs it for dynamic references, and
    /// LoadGameObject refuses to run while it is set.
    /// </summary>
    private bool m_lateLoading = false;
    private bool m_isRunning = false;

    private List<IPersistentBehaviourPostLoad> m_postLoad = new List<IPersistentBehaviourPostLoad>(64);

    public static PersistentContext Current
    {
        get => m_current;
    }

    public DictionaryReader<GameObject, ReferenceInfo> SavedObjects
    {
        get => m_savedObjects;
    }

    /// <summary>
    /// Registering the same pair again is allowed, but a different component for the same data type
    /// throws.
    /// </summary>
    public static void RegisterDynamicComponent<TDataComponent, TComponent>()
        where TDataComponent : DataComponent where TComponent : Component, IPersistentBehaviour
    {
        RegisterDynamicComponent(typeof(TDataComponent), typeof(TComponent));
    }

    public static void RegisterDynamicComponent(Type dataComponentType, Type componentType)
    {
        if (m_autoAddComponents.TryGetValue(dataComponentType, out Type currentType) && currentType != componentType)
            throw new InvalidOperationException(
                $"Dynamic data component '{dataComponentType}' already registered with '{currentType}', now trying to register again with '{componentType}'");

        m_autoAddComponents[dataComponentType] = componentType;
    }

    private static bool TryAddDynamicComponent(GameObject obj, DataComponent dataComponent,
        out IPersistentBehaviour component)
    {
        // The lookup uses the data's exact runtime type, so a derived data class needs its own
        // registration.
        if (m_autoAddComponents.TryGetValue(dataComponent.GetType(), out Type type))
        {
            component = (IPersistentBehaviour) obj.AddComponent(type);
            return true;
        }

        component = null;
        return false;
    }

    public event Action PostLoad;

    private void Start()
    {
        // A context cannot be entered again while it is running, and Reset clears whatever a
        // previous session left.
        if (m_isRunning)
            throw new InvalidOperationException("PersistentContext is already in use");

        Reset();
        m_isRunning = true;
    }

    /// <summary>
    /// Runs at Start and at UseToken.Dispose, so none of the saved, loaded or queued state outlives
    /// a session.
    /// </summary>
    private void Reset()
    {
        m_savedObjects.Clear();
        m_lastSaveReferenceId = 0;
        m_loadedObjects.Clear();
        m_sceneObjects.Clear();
        m_lateLoad.Clear();
        m_lateLoading = false;
        m_postLoad.Clear();
        m_isRunning = false;
    }

    private void PopulateSceneObjects()
    {
        using (m_tmpObjects.Temporary())
        using (m_tmpSceneIds.Temporary())
            foreach (Scene scene in SceneIterator.Scenes)
            {
                scene.GetRootGameObjects(m_tmpObjects);

                foreach (var obj in m_tmpObjects)
                {
                    // Inactive children are included, so disabled scene objects can still be found
                    // by GUID.
                    obj.GetComponentsInChildren(true, m_tmpSceneIds);

                    foreach (var sceneId in m_tmpSceneIds)
                    {
                        try
                        {
                            // On a duplicate GUID, Add throws; the first identifier keeps the
                            // entry and both objects are named in the log.
                            m_sceneObjects.Add(sceneId.Id, sceneId);
                        }
                        catch (ArgumentException)
                        {
                            var existing = m_sceneObjects[sceneId.Id].gameObject;
                            Debug.LogError(
                                $"There are two SceneObjectIdentifiers with same id {sceneId.Id}: {existing.name}, {sceneId.gameObject.name}",
                                sceneId.gameObject);
                        }
                    }
                }
            }
    }

    /// <summary>
    /// Reports objects that were given a reference id but never saved. Call it while the save
    /// session is still running, because Dispose clears m_savedObjects.
    /// </summary>
    public void ValidateSavedReferences()
    {
        foreach (var saved in m_savedObjects)
        {
            if (saved.Value.Data == null)
                Debug.LogErrorFormat(saved.Key, "Object {0} is referenced by saves, but not saved", saved.Key.name);
        }
    }

    /// <summary>
    /// Works whichever comes first. If SaveReference(B) ran first, the entry is {null, 1} and the
    /// data takes id 1. If B is saved first, the entry is {data, 0} and SaveReference later writes
    /// the new id into the data.
    /// </summary>
    private void TrackSavedObject(GameObject obj, DataGameObject data)
    {
        if (!m_savedObjects.TryGetValue(obj, out var ri) || ri.Data == null)
        {
            data.ReferenceId = ri.ReferenceId;
            ri.Data = data;
            // ReferenceInfo is a struct, so the changed copy must be stored back.
            m_savedObjects[obj] = ri;
        }
        else
        {
            Debug.LogErrorFormat(obj, "Saving object twice: {0}", obj.name);
        }
    }

    private void TrackLoadedObject(GameObject obj, DataGameObject data)
    {
        // Objects saved with id 0 were never referenced and are not tracked; a repeated non-zero
        // id makes Add throw.
        if (data.ReferenceId != 0)
            m_loadedObjects.Add(data.ReferenceId, obj);
    }

    public void Save<TSaver, TData>(TSaver saver, ref TData data) where TSaver : IPersistentSaver<TData>
    {
        using (new UseToken(this))
        {
            saver.Save(ref data);
        }
    }

    public void Load<TSaver, TData>(TSaver saver, TData data) where TSaver : IPersistentSaver<TData>
    {
        using (new UseToken(this))
        {
            // Phase order: index scene GUIDs, load objects, run queued LateLoads and then the
            // saver's LateLoad, run post-load callbacks, then the PostLoad event.
            PopulateSceneObjects();
            saver.Load(data);
            // From here every loaded object is in m_loadedObjects, so dynamic references can be
            // resolved. New objects are refused, because LoadGameObject could add to m_lateLoad
            // while this loop enumerates it.
            m_lateLoading = true;

            foreach (var p in m_lateLoad)
            {
                p.Item1.LateLoad(p.Item2);
            }

            saver.LateLoad(data);

            foreach (var postLoad in m_postLoad)
            {
                // Object is created through Object.Instantiate (probably), and immediately destroyed (probably because it was missing data)
                // In that case, PostLoad event shouldn't be called, and these special cases of fake-null are handled here.
                if (!(postLoad as Object).IsDestroyed())
                {
                    try
                    {
                        postLoad.PostLoad();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, postLoad as Object);
                    }
                }
            }

            PostLoad?.Invoke();
            // Handlers are cleared so each subscription fires for one load only.
            PostLoad = null;
        }
    }

    public ObjectReference SaveReference(GameObject obj)
    {
        if (obj == null)
            return default;

        // Scene objects are referenced by GUID and get no reference id.
        if (obj.TryGetComponentSafe(out SceneObjectIdentifier sceneObject))
            return ObjectReference.SceneReference(sceneObject);

        // The first reference to an object allocates the next id, and later references reuse it.
        // For example, X gets 1, Y gets 2, and X again gets 1.
        if (!m_savedObjects.TryGetValue(obj, out var ri) || ri.ReferenceId == 0)
        {
            ri.ReferenceId = ++m_lastSaveReferenceId;
            // Back-fills data that was saved before its first reference.
            if (ri.Data != null)
                ri.Data.ReferenceId = ri.ReferenceId;

            m_savedObjects[obj] = ri;
        }

        return ObjectReference.Reference(ri.ReferenceId, obj.name);
    }

    public GameObject LoadReference(ObjectReference reference, bool logMissingDynamicObject = true)
    {
        if (reference.ReferenceId != 0)
        {
            if (!m_lateLoading)
            {
                Debug.LogErrorFormat("Other object references can be loaded only in LateLoad: {0}", reference);
                return null;
            }

            // If the id is unknown, obj stays null and null is returned.
            if (!m_loadedObjects.TryGetValue(reference.ReferenceId, out var obj) && logMissingDynamicObject)
                Debug.LogErrorFormat("Unable to load reference from save file, reference not found: {0}",
                    reference.ToString());

            return obj;
        }

        // Scene references resolve in any phase, because PopulateSceneObjects runs before the
        // saver loads.
        return !reference.SceneObjectId.IsZero ? FindSceneReference(reference).GetGameObject() : null;
    }

    public ObjectReference SaveSceneReference(SceneObjectIdentifier objectId)
    {
        if (objectId == null)
            return default;

        return ObjectReference.SceneReference(objectId);
    }

    public SceneObjectIdentifier LoadSceneReference(ObjectReference reference)
    {
        return reference.SceneObjectId.IsZero ? null : FindSceneReference(reference);
    }

    private SceneObjectIdentifier FindSceneReference(ObjectReference reference)
    {
        if (!m_sceneObjects.TryGetValue(reference.SceneObjectId, out var objectId))
        {
            Debug.LogErrorFormat("Scene reference not found: {0}", reference.ToString());
            return null;
        }

        return objectId;
    }

    public void SaveGameObject<TData>(GameObject obj, ref TData result, string gameObjectId)
        where TData : DataGameObject, new()
    {
        // A passed-in instance is reused and refilled.
        if (result == null)
            result = new TData();

        // Tracking before filling means a reference id known from an earlier SaveReference lands
        // in this data.
        TrackSavedObject(obj, result);

        // Tri-state object ID: null (default) = object name, empty string = no id (don't load), other string = object id
        if (gameObjectId == null)
            result.ObjectId = obj.name;
        else if (gameObjectId != string.Empty)
            result.ObjectId = gameObjectId;
        else
            result.ObjectId = null;

        // activeSelf records the object's own flag and ignores its parents.
        result.IsEnabled = obj.activeSelf;

        if (result.Components != null)
            result.Components.Clear();

        foreach (IPersistentBehaviour component in obj.GetComponents<IPersistentBehaviour>())
        {
            DataComponent componentData = component.Save();
            if (componentData != null)
            {
                if (result.Components == null)
                    result.Components = new List<DataComponent>();

                result.Components.Add(componentData);
            }
        }
    }

    public void LoadGameObject(GameObject obj, DataGameObject data)
    {
        if (m_lateLoading)
        {
            Debug.LogErrorFormat(obj, "Cannot load other game object in LateLoad, use Load instead: {0}", obj.name);
            return;
        }

        TrackLoadedObject(obj, data);

        // Post-load components are collected even when the data holds no component data.
        m_postLoad.AddRange(obj.GetComponents<IPersistentBehaviourPostLoad>());

        if (data.HasComponents)
        {
            // Each matched component is removed from this copy, so it accepts at most one data
            // entry. Data that matches no component and has no registered type is ignored.
            var components = new List<IPersistentBehaviour>();
            obj.GetComponents(components);

            foreach (DataComponent dataComponent in data.Components)
            {
                if (!TryLoadDataComponent(dataComponent, components))
                {
                    // The added component is queued only if it accepted the data and wants a late
                    // load.
                    if (TryAddDynamicComponent(obj, dataComponent, out var comp))
                    {
                        if (comp.Load(dataComponent, out var invokeLateLoad) && invokeLateLoad)
                            m_lateLoad.Add(new Pair<IPersistentBehaviour, DataComponent>(comp, dataComponent));
                    }
                }
            }
        }
    }

    private bool TryLoadDataComponent(DataComponent dataComponent, List<IPersistentBehaviour> components)
    {
        // The first component in GetComponents order whose data type accepts the data wins. For
        // example, with components A (DataA) and B (DataB) and data [DataB, DataA], DataB is
        // rejected by A and taken by B, and DataA then goes to A.
        for (int i = 0; i < components.Count; i++)
        {
            if (components[i].Load(dataComponent, out var invokeLateLoad))
            {
                if (invokeLateLoad)
                    m_lateLoad.Add(new Pair<IPersistentBehaviour, DataComponent>(components[i], dataComponent));

                components.RemoveAt(i);
                return true;
            }
        }

        return false;
    }

    public void LoadCustom(IPersistentBehaviour behaviour, DataComponent dataComponent)
    {
        // For behaviours loaded outside LoadGameObject; a data type mismatch does nothing, because
        // invokeLateLoad is then false.
        behaviour.Load(dataComponent, out var invokeLateLoad);
        if (invokeLateLoad)
            m_lateLoad.Add(new Pair<IPersistentBehaviour, DataComponent>(behaviour, dataComponent));
    }

    public DataSceneObject SaveSceneObject(GameObject obj)
    {
        if (obj == null)
            return null;

        if (obj.TryGetComponentSafe(out SceneObjectIdentifier idComponent))
            return SaveSceneObject(idComponent);

        // Only objects with a SceneObjectIdentifier can be saved as scene objects.
        Debug.LogErrorFormat(obj, "Cannot save scene object {0}, {1} component is missing", obj,
            nameof(SceneObjectIdentifier));
        return null;
    }

    public DataSceneObject SaveSceneObject(SceneObjectIdentifier idComponent)
    {
        if (idComponent != null)
        {
            var data = new DataSceneObject();
            // The ObjectId is the scene reference's string form, which LoadSceneObject parses back
            // into the GUID. This goes through the GameObject.Save extension, which uses Current
            // and not necessarily this instance.
            idComponent.gameObject.Save(ref data, ObjectReference.SceneReference(idComponent).ToString());
            return data;
        }

        return null;
    }

    public SceneObjectIdentifier LoadSceneObject(DataSceneObject data)
    {
        if (data != null)
        {
            var sceneObjectId = ObjectReference.Parse(data.ObjectId).SceneObjectId;
            if (m_sceneObjects.TryGetValue(sceneObjectId, out var component))
            {
                component.gameObject.Load(data);
                return component;
            }

            // A missing scene object is a warning, not an error, and gives null.
            Debug.LogWarningFormat("Cannot load scene object '{0}', object not found in scene", data.ObjectId);
        }

        return null;
    }

    /// <summary>
    /// The constructor calls Start first, so if the context is already running it throws before
    /// Current changes.
    /// </summary>
    private struct UseToken : IDisposable
    {
        PersistentContext m_previous;

        public UseToken(PersistentContext newContext)
        {
            newContext.Start();
            m_previous = m_current;
            m_current = newContext;
        }

        public void Dispose()
        {
            // m_current is the context this token installed, provided tokens are disposed in
            // reverse order.
            m_current.Reset();
            m_current = m_previous;
        }
    }

    /// <summary>
    /// A struct, so a copy read from m_savedObjects must be written back after it is changed.
    /// </summary>
    public struct ReferenceInfo
    {
        public DataGameObject Data;
        public int ReferenceId;
    }
}
#endregion
