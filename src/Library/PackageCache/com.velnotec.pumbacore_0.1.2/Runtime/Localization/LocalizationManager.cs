using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// Called by <see cref="LocalizedString"/> before accessing the
/// localized value. It Ensures that the localized value is up to date in case the language update wasn't processed.
/// This is needed if a string is modified in a <see cref="LocalizationTableProcessor.Process"/> method.
/// </summary>
public static class LocalizationManagerExtensions
{
    /// <summary>
    /// Ensures that the localized string is up to date with the active localization in case the language update wasn't processed.
    /// This can happen if a string is modified within a <see cref="LocalizationTableProcessor.Process"/> method.
    /// </summary>
    /// <param name="str">The localized string field to update with the current language, if needed</param>
    public static LocalizedString EnsureLocalized(this ref LocalizedString str)
    {
        // Processing runs only when the string has not been localized yet and the manager is
        // initialized; otherwise the value is returned as it is.
        if (!str.HasBeenLocalized && LocalizationManager.IsInitialized)
        {
            LocalizationManagerProcessor.Instance.Process(ref str);
        }
        // The caller's field is updated through the ref, and a copy is returned.
        return str;
    }
}

/// <summary>
/// This is the main class of the localization module.
///
/// - It loads translation tables from CSV files.
/// - Read strings using the unique string ID.
/// - Switch the game to another language.
///
/// **Pseudocode example**
/// <code>
/// SetLanguage("de-DE"); // We want German text.
/// string str = GetString("MAIN_MENU_TITLE"); // For example PAUSED, ARRET, or PAUSIERT, depending on the language.
/// </code>
///
/// Localization manager can load existing game translations from the given language tables.
/// Users can modify the exported file and create modified translations as CSV files, placed in the the persistent data directory.
///
/// The manager will load the content of all valid CSV and LOC files in the persistent directory.
/// This allows modders to add support for new languages.
///
/// The static manager reads strings from registered language files.
/// On the first call to <see cref="SetLanguage(string)"/> the localization manager will be initialized.
///
/// The location of the persistent data folder is chosen based on the current platform:
/// - On iOS, in directory defined as @"iOS/Documents/YourAppname/Localization"
/// - On Android, in directory defined as @"Android/data/YourAppname/Localization"
/// - Windows Standalone: @"C:\User\MyUserName\AppData\LocalLow\(CompanyName)\(ProductName)\Localization"
/// - Windows Store Apps (UWP): @"C:\Users\{UserName}\AppData\Local\Packages\{ApplicationPackageName}\LocalState\Localization"
///
/// Translation IDs for localized texts are strings that should contain only characters A-Z and underline _
///
/// **Table file format**
/// LocalizationManager expects UTF-8 CSV file that contains specific columns.
/// 1. First column is always a unique ID string. Column must be specified as '# Id', and it must always be specified.
/// 2. Second column is the text string. Use '"Text"' if your values contain comma (,) characters.
///
/// The text will be read, trimmed and used as is - no other processing happens at this point.
///
/// Example minimal format:
///
/// <code>
/// # Id,Text,Comment
/// .name,English,"English language name"
/// .locname,English,"Localized language name"
/// .order,3000,"Language load order priority"
/// SETTINGS,Settings,"The menu button label"
/// SET_AA,AA,"MSAA button in Settings page"
/// HAIR_BODY_1,Body,"Equipment item name"
/// </code>
/// </summary>
public static class LocalizationManager
{
    #region Private Variables

    /// <summary>
    /// Data registered for a single language ID.
    /// </summary>
    public struct LanguageInfo
    {
        /// <summary>
        /// Held by value in m_languages, so field changes need writing back, while the two lists
        /// are shared references.
        /// </summary>
        public string LanguageName;
        public string LocalizedName;
        public List<string> UserFiles;
        public List<LocalizationTable> Tables;
    }

    /// <summary>
    /// Incremented on every initialization, cleanup and language change, so a cached value can be
    /// compared with Version to detect stale text.
    /// </summary>
    private static int m_version = 1;
    /// <summary>
    /// Tables stay sorted by ascending Order. Later tables overwrite earlier ones when loaded, so
    /// the highest Order wins for an ID that appears in several.
    /// </summary>
    private static readonly Comparer<LocalizationTable> m_tableComparer = Comparer<LocalizationTable>.Create((a, b) => a.Order.CompareTo(b.Order));

    private static Dictionary<string, LanguageInfo> m_languages = new(32, StringComparer.OrdinalIgnoreCase);
    private static Dictionary<string, int> m_idToPersistentIndex = new(8192, StringComparer.OrdinalIgnoreCase);
    private static string[]                 m_defaultStrings = new string[8192];
    private static string                   m_defaultLanguageCode = "en";
    private static bool                     m_enableDebug;
    private static string                   m_languageCode;
    private static string[]                 m_strings;

    public static event Action LanguageChanged;

    #endregion // Private Variables

    #region Public Properties

    /// <summary>
    /// ID of the currently loaded language (eg. en-US)
    /// </summary>
    public static string LanguageCode => m_languageCode;

    /// <summary>
    /// Name of the currently loaded language, or language code.
    /// </summary>
    public static string LanguageName => LanguageCode == null ? LanguageCode : m_languages.GetValueOrDefault(LanguageCode).LanguageName ?? LanguageCode;

    /// <summary>
    /// Localized name of the currently loaded language, or language name.
    /// </summary>
    public static string LocalizedLanguageName => LanguageCode == null ? LanguageName : m_languages.GetValueOrDefault(LanguageCode).LocalizedName ?? LanguageName;

    /// <summary>
    /// When enabled, string IDs are returned instead of the localized texts.
    /// </summary>
    public static bool EnableDebug
    {
        get => m_enableDebug;
        set
        {
            // Setting this refreshes every ILocalizable immediately. Before initialization only
            // the flag changes.
            m_enableDebug = value;
            OnLanguageChanged();
        }
    }

    /// <summary>
    /// Default language ID, as defined in <see cref="LocalizationTableContainer.DefaultLanguageCode"/>.
    /// </summary>
    public static string DefaultLanguageCode => m_defaultLanguageCode;

    /// <summary>
    /// Version number of the loaded localization. The number increments each time the language data is changed.
    /// </summary>
    public static int Version => m_version;

    /// <summary>
    /// True if localization manager has already been initialized.
    /// </summary>
    public static bool IsInitialized => m_strings != null;

    /// <summary>
    /// Database of all languages that have been registered
    /// </summary>
    public static DictionaryReader<string, LanguageInfo> Languages => m_languages;
    /// <summary>
    /// All the currently localized strings, indexed by their persistent index.
    /// </summary>
    public static ArrayReader<string> Strings => m_strings;
    /// <summary>
    /// Default strings, in English. These are also the defaults that are passed with <see cref="GetString(string,string)" /> calls.
    /// </summary>
    public static ArrayReader<string> DefaultStrings => m_defaultStrings;
    /// <summary>
    /// Persistent index to localization ID lookup dictionary.
    /// </summary>
    public static DictionaryReader<string, int> PersistentIndexLookup => m_idToPersistentIndex;

    #endregion // Public Properties

    #region Initialization and Cleanup

    /// <summary>
    /// Initialize the <see cref="LocalizationManager"/> by loading all registered localization tables.
    /// The default language is selected automatically.
    /// </summary>
    /// <exception cref="InvalidOperationException">If this method is called outside of runtime</exception>
    private static void Initialize()
    {
        if (!Application.isPlaying)
        {
            throw new InvalidOperationException("Localization manager is not available in edit mode");
        }

        Debug.Log("LocalizationManager init");
        m_version++;

        LoadLanguages();
        LoadUserLanguages();
        // m_strings becomes a separate copy of the defaults gathered so far.
        m_strings = (string[])m_defaultStrings.Clone();
        // No table is applied here; the default language shows only the defaults passed to
        // GetString.
        m_languageCode = DefaultLanguageCode;
    }

    /// <summary>
    /// Releases all resources used by localization system.
    /// </summary>
    private static void Cleanup()
    {
        Debug.Log("LocalizationManager cleanup");
        m_version++;
        m_languages.Clear();
        m_idToPersistentIndex.Clear();
        ArrayHelper.Clear(m_defaultStrings);
        m_enableDebug = default;
        // m_defaultLanguageCode keeps the value from the last LoadLanguages, and LanguageChanged
        // subscribers are not removed.
        m_languageCode = DefaultLanguageCode;
        m_strings = null;
    }

    /// <summary>
    /// Loads all registered language tables into memory and registers them in the dictionary.
    /// </summary>
    private static void LoadLanguages()
    {
        // Without a LocalizationTableContainer config, only "en" is registered.
        if (GlobalConfig.TryGetConfig<LocalizationTableContainer>(out var container))
        {
            // Register default language, always available.
            m_defaultLanguageCode = container.DefaultLanguageCode;
            AddLanguage(container.DefaultLanguageCode, container.DefaultLanguageName, container.DefaultLanguageLocalizedName, null, null);

            // Register all the other languages by language ID.
            foreach (var asset in container.Assets)
            {
                // Assets that are not a LocalizationTable or have no LanguageCode are skipped.
                // Several tables with the same code merge under one language.
                if (ObjectExtensions.TryCast<Object, LocalizationTable>(asset, out var table) && !string.IsNullOrEmpty(table.LanguageCode))
                {
                    AddLanguage(table.LanguageCode, table.LanguageName, table.LocalizedName, table, null);
                }
            }
        }
        else
        {
            m_defaultLanguageCode = "en";
            AddLanguage("en", "English", "English", null, null);
        }
    }

    /// <summary>
    /// Loads all custom language user files into memory.
    /// </summary>
    private static void LoadUserLanguages()
    {
        // One exception ends the whole scan, so later files are not registered, but initialization
        // continues.
        try
        {
            var persistentDirectory = Path.Combine(Application.persistentDataPath, "Localization");
            if (Directory.Exists(persistentDirectory))
            {
                foreach (var fileName in Directory.GetFiles(persistentDirectory))
                {
                    if (!fileName.EndsWith(".loc", StringComparison.OrdinalIgnoreCase) &&
                        !fileName.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    var withoutExtension = Path.GetFileNameWithoutExtension(fileName);
                    // "Mod.de.csv" gives the language ID "de_user", kept separate from a built-in
                    // "de". Several files with the same code share one language and are all
                    // loaded.
                    var languageId       = LocalizationImport.GetLanguageCodeFromFileName(fileName) + "_user";
                    var displayName      = withoutExtension.GetFirstPart('.');
                    AddLanguage(languageId, displayName, displayName, null, fileName);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Adds a new language to the database and registers the language table with it.
    /// </summary>
    /// <param name="languageCode">The unique ID of the language.</param>
    /// <param name="languageName">The raw name of the language, used in the CSV file</param>
    /// <param name="localizedName">The localized name of the language, which will also be that same as <paramref name="languageName"/> if the localization for that language is not supported.</param>
    /// <param name="table">The language table instance of the language, or null if it's not loaded from a <see cref="LocalizationTable"/> instance.</param>
    /// <param name="userFile">The path to the user language file, or null if the language is not a user language.</param>
    private static void AddLanguage(string languageCode, string languageName, string localizedName, LocalizationTable table, string userFile)
    {
        // The name and localized name come only from the first registration of a code. Later calls
        // only add tables or files.
        if (!m_languages.TryGetValue(languageCode, out var info))
        {
            info = new LanguageInfo()
            {
                LanguageName = languageName,
                LocalizedName = localizedName,
                Tables = new List<LocalizationTable>(),
                UserFiles = new List<string>(),
            };
        }

        if (table != null)
        {
            info.Tables.InsertSorted(table, m_tableComparer);
        }

        if (userFile != null)
        {
            info.UserFiles.Add(userFile);
        }

        // Written back because LanguageInfo is a value type; this is what stores a newly created
        // entry.
        m_languages[languageCode] = info;
    }

    #endregion // Initialization and Cleanup

    #region Reading and Writing

    /// <summary>
    /// Loads a specific language into memory and makes it the active language.
    /// </summary>
    /// <param name="languageCode">Unique language ID to load</param>
    /// <returns>True if language was successfully found and loaded. If language could not be found, current language remains unchanged.</returns>
    private static bool LoadLanguage(string languageCode)
    {
        // This comparison is case-sensitive, while m_languages ignores case. The default language
        // never applies tables, even tables registered under its own code.
        if (languageCode == DefaultLanguageCode)
        {
            // Both branches first reset to the defaults, so an ID the language does not translate
            // shows default text, not the previous language's text. Array.Copy needs m_strings to
            // be at least as long as m_defaultStrings, and TryAddEntry grows both together.
            Array.Copy(m_defaultStrings, m_strings, m_defaultStrings.Length);
        }
        else if (m_languages.TryGetValue(languageCode, out var info))
        {
            Array.Copy(m_defaultStrings, m_strings, m_defaultStrings.Length);
            LoadLanguageTables(info);
        }
        else
        {
            return false;
        }

        m_languageCode = languageCode;
        return true;
    }

    /// <summary>
    /// Loads all registered language tables into memory.
    /// </summary>
    private static void LoadLanguageTables(LanguageInfo info)
    {
        foreach (var table in info.Tables)
        {
            foreach (var entry in table.Strings)
            {
                LoadEntry(entry);
            }
        }

        // Tables load first and user files second, so user files override built-in text for the
        // same ID.
        if (info.UserFiles.Count > 0)
        {
            var tmpEntries = new List<LocalizationTableEntry>(4096);
            foreach (var filePath in info.UserFiles)
            {
                // Rows already read from a file before it failed are removed, so a broken file
                // contributes nothing.
                var start = tmpEntries.Count;
                try
                {
                    LocalizationImport.ImportCSV(filePath, tmpEntries);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    if (tmpEntries.Count > start)
                    {
                        tmpEntries.RemoveRange(start, tmpEntries.Count - start);
                    }
                }
            }

            foreach (var entry in tmpEntries)
            {
                LoadEntry(entry);
            }
        }
    }

    /// <summary>
    /// Loads a single localization table entry into the register.
    /// </summary>
    /// <param name="entry">The entry to register.</param>
    private static void LoadEntry(LocalizationTableEntry entry)
    {
        // An entry with null or empty text keeps the default and does not register its ID.
        if (!string.IsNullOrEmpty(entry.Text))
        {
            TryAddEntry(entry.Id, out var index);
            m_strings[index] = entry.Text;
        }
    }

    /// <summary>
    /// Tries to add a new string to the database. The string is given a stable and unique index value,
    /// and memory is allocated for it if it had not been registered previously.
    /// </summary>
    /// <param name="id">The unique string ID.</param>
    /// <param name="index">The stable unique index of the string entry.</param>
    /// <returns>True if this is a new string, otherwise false.</returns>
    private static bool TryAddEntry(string id, out int index)
    {
        if (m_idToPersistentIndex.TryGetValue(id, out index))
        {
            // Identifier already exists, return existing index.
            return false;
        }

        // If we didn't find the id in the existing dictionaries we're dealing with a new string.
        index = m_idToPersistentIndex.Count;
        // Indices are dense, from 0 to Count-1. With 3 IDs registered, a new ID gets index 3 and
        // both arrays grow to hold at least 4.
        m_idToPersistentIndex.Add(id, index);
        ArrayHelper.EnsureCapacity(ref m_strings, index + 1);
        ArrayHelper.EnsureCapacity(ref m_defaultStrings, index + 1);
        return true;
    }

    /// <summary>
    /// Gets the persistent index for a specific string key by ID.
    /// </summary>
    /// <param name="id">The key ID of the string entry.</param>
    /// <returns>The persistent index of the string entry, or -1 if the key was not found.</returns>
    public static int GetPersistentIndex(string id)
    {
        return m_idToPersistentIndex.GetValueOrDefault(id, -1);
    }

    /// <summary>
    /// Reads a string
    /// </summary>
    /// <param name="id">Identified of the string being requested</param>
    /// <param name="defaultValue">Default value, returned (and registered) if the string was previously unknown</param>
    /// <returns>Either the translated text, or the <paramref name="defaultValue"/> if it was previously unknown.</returns>
    public static string GetString(string id, string defaultValue)
    {
        // "." returns the default without registering any ID.
        if (id == ".")
            return defaultValue;

        // Debug mode returns before registration, so no new IDs are recorded while it is on.
        if (m_enableDebug)
            return id;

        if (TryAddEntry(id, out int index))
        {
            // This is a new string, so we register it in the localization
            // database and return the default value.
            defaultValue ??= string.Empty;
            // A null default is stored as "", so this ID never reaches the null branches below.
            m_defaultStrings[index] = defaultValue;
            m_strings[index] = defaultValue;
            return defaultValue;
        }
        // The string entry already has been defined
        else
        {
            ref string localizedString = ref m_strings[index];
            if (localizedString != null)
            {
                return localizedString;
            }
            // Null localized text appears after LoadLanguage copies a null default, for example
            // for an ID first registered by a language table. The stored default is restored into
            // the current slot.
            ref string defaultString = ref m_defaultStrings[index];
            if (defaultString != null)
            {
                localizedString = defaultString;
                return localizedString;
            }

            defaultValue ??= string.Empty;

            // The first caller's default becomes the stored default for this ID; defaults passed
            // by later callers are ignored.
            defaultString = defaultValue; 
            localizedString = defaultValue;
            return defaultValue;
        }
    }

    /// <summary>
    /// Sets the language to use. Will load all necessary language files and force all components in the current scene to
    /// update their localization values.
    /// </summary>
    /// <param name="newLangCode">Language code to use</param>
    /// <returns>True if specified language was found and loaded.</returns>
    public static bool SetLanguage(string newLangCode)
    {
        // The first call initializes, then the recursive call handles a non-default code and fires
        // OnLanguageChanged itself if it succeeds. If it fails, the default language stays active,
        // the event fires once here, and false is returned.
        if (!IsInitialized)
        {
            // This is the first time we're calling set language, so the language manager is not initialized yet.
            Initialize();
            if (newLangCode != DefaultLanguageCode)
            {
                if (SetLanguage(newLangCode))
                    return true;
            }
            OnLanguageChanged();
            return m_languageCode == newLangCode;
        }

        // The same code triggers no reload and no event; this comparison is case-sensitive.
        if (newLangCode == LanguageCode)
        {
            return true; // Don't bother if the language has already been loaded
        }

        if (!LoadLanguage(newLangCode))
        {
            return false;
        }

        OnLanguageChanged();
        return true;
    }

    #endregion // Reading and Writing

    #region Language Change Event

    /// <summary>
    /// Finds all <see cref="ILocalizable"/> components and calls <see cref="ILocalizable.Localize"/>
    /// with an default localization processor.
    /// </summary>
    /// <remarks>
    /// If you need to Localize a single object, call <see cref="Localize"/> instead.
    /// </remarks>
    public static void OnLanguageChanged()
    {
        if (!IsInitialized)
        {
            // Manager hasn't been initialized, so it's not necessary to update anything.
            return;
        }

        Debug.Log($"Language changed to: {(m_enableDebug ? "DEBUG" : m_languageCode)}");
        m_version++;

        // Rebuild all localized objects
        // NOTE: The finding here is very ugly, but this method will only be called during a reasonably infrequent
        // language change.
        foreach (var scene in SceneIterator.Scenes)
        {
            foreach (var root in scene.GetRoots())
            {
                // The true argument includes inactive objects.
                foreach (ILocalizable comp in root.GetComponentsInChildren<ILocalizable>(true))
                {
                    Localize(comp);
                }
            }
        }

        // Localize any non-scene objects
        foreach (var localizedObject in Resources.FindObjectsOfTypeAll<ScriptableObject>())
        {
            if (localizedObject is ILocalizable target)
            {
                Localize(target);
            }
        }

        // Raised only after all components and assets have been localized.
        LanguageChanged?.Invoke();
    }

    /// <summary>
    /// Assign localized texts to the given component.
    /// </summary>
    /// <param name="target">A target instance to localize.</param>
    public static void Localize(ILocalizable target)
    {
        // Does nothing before initialization.
        if (IsInitialized)
        {
            target.Localize(LocalizationManagerProcessor.Instance);
        }
    }

    #endregion // Language Change Event
}
