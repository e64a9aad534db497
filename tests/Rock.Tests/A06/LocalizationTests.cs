/*
 * Drives the localization system end to end. LocalizationManager switches language using tables
 * from the GlobalConfig container and user CSV files under the persistent data path. It also looks
 * up strings at run time and relocalizes LocalizedUiText labels, LocalizedUiDropdown options,
 * LocalizedStringAsset values and LocalizedScriptableObject fields. LocalizationImport is checked
 * by writing plain, dual and diff CSV exports and reading them back. Manager tests call Start
 * first to reset the host and the manager's static state, then Use to install tables before any
 * SetLanguage. Labels are built on inactive objects so their components can be set up before they
 * enable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Rock.Text;
using TMPro;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class LocalizationTests
    {
        /// <summary>
        /// The format attribute builds the field's id and comment from the object's name, for
        /// example "Sword" gives ITEM_Sword and "Name of Sword".
        /// </summary>
        class Item : LocalizedScriptableObject
        {
            [LocalizedStringFormat("ITEM_{0}", "Name of {0}")]
            private LocalizedString m_title = "Blade";

            public LocalizedString Title => m_title;

            protected override void Localize(LocalizationProcessor handler)
            {
                // The field is passed by ref so the processor can replace the struct in place.
                handler.Process(ref m_title);
            }
        }

        /// <summary>
        /// Appends Value after the tag's argument, so changing Value and refreshing shows whether a
        /// label is still processed.
        /// </summary>
        class Suffix : ITextPreProcessor
        {
            public string Value;

            public void Handle(StringSpan input, StringBuilder output)
            {
                output.Append(input.ToString()).Append(Value);
            }
        }

        static LocalizationTableEntry E(string id, string text, string comment = null) => new LocalizationTableEntry(id, text, comment);

        /// <summary>
        /// Every table built here gets the same German names whatever its code, which is why the
        /// "fr" import below still reads back German.
        /// </summary>
        static LocalizationTable Table(string code, int order, params LocalizationTableEntry[] strings)
        {
            var table = ScriptableObject.CreateInstance<LocalizationTable>();
            table.LanguageCode = code;
            table.LanguageName = "German";
            table.LocalizedName = "Deutsch";
            table.Order = order;
            table.Strings = strings;
            return table;
        }

        /// <summary>A fresh world and manager (the game starts once; Cleanup is the manager's own reset).</summary>
        static void Start()
        {
            // Each run gives Host.Reset a new random temp folder.
            Host.Reset(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            // Cleanup is static and non-public, so it is reached through reflection.
            typeof(LocalizationManager).GetMethod("Cleanup", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }

        /// <summary>The game's bootstrap: the table container goes into GlobalConfig before the first SetLanguage.</summary>
        static void Use(params LocalizationTable[] tables)
        {
            var container = ScriptableObject.CreateInstance<LocalizationTableContainer>();
            container.Assets.AddRange(tables);
            GlobalConfig<LocalizationTableContainer>.Value = container;
        }

        static TMP_Text Label(string text, out GameObject go)
        {
            go = new GameObject("label");
            go.SetActive(false);
            var label = go.AddComponent<TMP_Text>();
            label.text = text;
            return label;
        }

        [Fact]
        public void SetLanguageLoadsTablesInOrderAndUserFilesAndRelocalizesScenes()
        {
            Start();
            // Both tables are "de". The Order 1 table loads first and the Order 2 table after it,
            // so "Hallo!" wins over "Hallo", while BYE comes only from the first table.
            Use(Table("de", 2, E("HELLO", "Hallo!")), Table("de", 1, E("HELLO", "Hallo"), E("BYE", "Tschüss")));
            var folder = Path.Combine(Application.persistentDataPath, "Localization");
            Directory.CreateDirectory(folder);
            // This user file is expected to add a language selected as "fr_user" and named "Mod".
            File.WriteAllText(Path.Combine(folder, "Mod.fr.csv"), "# Id,Text,Comment\nHELLO,Bonjour,\n");
            var hello = Label("Hello", out var go);
            go.AddComponent<LocalizedUiText>().Set("m_id", "HELLO").Set("m_text", hello);
            go.SetActive(true);
            // This label's object is never activated, yet it is still rewritten on a switch. Under
            // fr_user, which lacks BYE, it falls back to its own text.
            var bye = Label("Bye", out var hidden);
            hidden.AddComponent<LocalizedUiText>().Set("m_id", "BYE").Set("m_text", bye);
            int changes = 0;
            Action changed = () => changes++;
            LocalizationManager.LanguageChanged += changed;
            try
            {
                // Nothing is localized before the first SetLanguage.
                Assert.Equal("Hello", hello.text);

                Assert.True(LocalizationManager.SetLanguage("de"));
                Assert.Equal(("Hallo!", "Tschüss"), (hello.text, bye.text));
                Assert.Equal(("German", "Deutsch"), (LocalizationManager.LanguageName, LocalizationManager.LocalizedLanguageName));
                int version = LocalizationManager.Version;

                Assert.True(LocalizationManager.SetLanguage("fr_user"));
                Assert.Equal(("Bonjour", "Bye"), (hello.text, bye.text));
                Assert.Equal("Mod", LocalizationManager.LanguageName);

                // An unknown code returns false and keeps the current language.
                Assert.False(LocalizationManager.SetLanguage("xx"));
                Assert.Equal("fr_user", LocalizationManager.LanguageCode);

                Assert.True(LocalizationManager.SetLanguage("en"));
                Assert.Equal("Hello", hello.text);
                // Version was read after "de", and only fr_user and en follow it, giving +2. The
                // failed "xx" does not count. de, fr_user and en together fire LanguageChanged
                // three times.
                Assert.Equal(version + 2, LocalizationManager.Version);
                Assert.Equal(3, changes);

                // In debug mode labels show their ids instead of text.
                LocalizationManager.EnableDebug = true;
                Assert.Equal("HELLO", hello.text);
                LocalizationManager.EnableDebug = false;
            }
            finally
            {
                LocalizationManager.LanguageChanged -= changed;
            }
        }

        [Fact]
        public void GetStringRegistersUnknownIdsAndPassesDotThrough()
        {
            Start();
            // "en" loads even though no table was installed.
            Assert.True(LocalizationManager.SetLanguage("en"));
            // An unknown id has no persistent index (-1) until it is first requested.
            Assert.Equal(-1, LocalizationManager.GetPersistentIndex("NEW"));

            // The first request registers the id with its default. Lookup ignores case, so "new"
            // returns "first", not "second".
            Assert.Equal("first", LocalizationManager.GetString("NEW", "first"));
            Assert.Equal("first", LocalizationManager.GetString("new", "second"));
            Assert.Equal("first", LocalizationManager.DefaultStrings[LocalizationManager.GetPersistentIndex("NEW")]);
            // "." is passed through: each call returns the default it was given.
            Assert.Equal("a", LocalizationManager.GetString(".", "a"));
            Assert.Equal("b", LocalizationManager.GetString(".", "b"));
            Assert.Equal(("English", "en"), (LocalizationManager.LanguageName, LocalizationManager.DefaultLanguageCode));
        }

        [Fact]
        public void ExportedCsvReadsBackThroughBothImporters()
        {
            // B's text holds a comma, quotes and CRLF to exercise quoting, and A has a null
            // comment.
            var table = Table("de", 7, E("B", "x, \"y\"\r\nz", "c"), E("A", "a", null));
            var writer = new StringWriter();
            LocalizationImport.ExportCSV(table, writer);
            var read = ScriptableObject.CreateInstance<LocalizationTable>();

            // The language code comes from the file name "Game.fr.csv" rather than the table.
            // Names and Order round-trip through the file, and a null comment reads back as empty.
            LocalizationImport.ImportCSV(new StringReader(writer.ToString()), "Game.fr.csv", read);

            Assert.Equal(("fr", "German", "Deutsch", 7), (read.LanguageCode, read.LanguageName, read.LocalizedName, read.Order));
            Assert.Equal(new[] { E("B", "x, \"y\"\r\nz", "c"), E("A", "a", "") }, read.Strings);

            var path = Path.GetTempFileName();
            using (var file = new StreamWriter(path))
            {
                // Ids in the second table are matched ignoring case, so "b" supplies X for B. An
                // id missing from it, like A, reads back with empty text.
                LocalizationImport.ExportDualCSV(table, Table("de", 0, E("b", "X")), file);
            }
            var entries = new List<LocalizationTableEntry>();
            LocalizationImport.ImportCSV(path, entries);
            Assert.Equal(E("B", "X", ""), entries.Find(e => e.Id == "B"));
            Assert.Equal(E("A", "", ""), entries.Find(e => e.Id == "A"));
            Assert.Equal(5, entries.Count);
        }

        [Fact]
        public void DiffExportsMarkNewModifiedUnchangedAndDeleted()
        {
            var current = Table("en", 0, E("NEW", "n"), E("MOD", "m2"), E("SAME", "s"));
            var previous = Table("en", 0, E("MOD", "m1"), E("SAME", "s"), E("GONE", "g"));
            var diff = new StringWriter();
            // Each row holds id, current text, an empty column, status and previous text. A
            // deleted id has empty current text and its old text in the last column.
            LocalizationImport.ExportDiffCSV(current, previous, diff);
            Assert.Contains("\"NEW\",\"n\",,\"NEW\",", diff.ToString());
            Assert.Contains("\"MOD\",\"m2\",,\"MODIFIED\",\"m1\"", diff.ToString());
            Assert.Contains("\"GONE\",\"\",,\"DELETED\",\"g\"", diff.ToString());

            var path = Path.GetTempFileName();
            using (var file = new StreamWriter(path))
            {
                // The full diff puts the translation second and the current text third, with rows
                // in id order (MOD, NEW, SAME) rather than table order.
                LocalizationImport.ExportFullDiff(current, previous, Table("de", 0, E("MOD", "M"), E("SAME", "S")), file);
            }
            Assert.Contains("\"MOD\",\"M\",\"m2\",\"MODIFIED\",,\"m1\"\n\"NEW\",\"\",\"n\",\"NEW\",,\"\"\n\"SAME\",\"S\",\"s\",\"UNCHANGED\",,\"\"", File.ReadAllText(path).Replace("\r", ""));
            var entries = new List<LocalizationTableEntry>();
            LocalizationImport.ImportCSV(path, entries);
            // Reading the full diff back takes the translation column as the text.
            Assert.Equal(E("MOD", "M", ""), entries.Find(e => e.Id == "MOD"));
        }

        [Fact]
        public void UserFileWithoutIdColumnIsRejected()
        {
            var path = Path.GetTempFileName();
            // The header has no Id column, so nothing is imported.
            File.WriteAllText(path, "Key,Text\nA,a\n");
            var entries = new List<LocalizationTableEntry>();
            LocalizationImport.ImportCSV(path, entries);
            Assert.Empty(entries);
        }

        [Fact]
        public void TableSortOrdersStringsByIdIgnoringCase()
        {
            var table = Table("de", 0, E("b", "1"), E("C", "2"), E("A", "3"));

            // Sort is non-public and is called through reflection. It orders ids ignoring case,
            // giving A, b, C.
            typeof(LocalizationTable).GetMethod("Sort", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(table, null);

            Assert.Equal(new[] { "A", "b", "C" }, Array.ConvertAll(table.Strings, e => e.Id));
        }

        [Fact]
        public void AssetsAndScriptableObjectsLocalizeOnEnableAndOnLanguageChange()
        {
            Start();
            Use(Table("de", 0, E("GREETING", "Hallo"), E("ITEM_Sword", "Schwert")));
            var asset = ScriptableObject.CreateInstance<LocalizedStringAsset>().Set("m_value", new LocalizedString("GREETING", "Hi", "c"));
            var item = ScriptableObject.CreateInstance<Item>();
            item.name = "Sword";

            // GenerateInfo fills the item's id and comment from its name and returns true. For the
            // plain asset it returns false.
            Assert.True(item.GenerateInfo());
            Assert.Equal(("ITEM_Sword", "Name of Sword", "Blade"), (item.Title.Id, item.Title.Comment, item.Title.GetEditorSafeText()));
            Assert.False(LocalizedStringExtensions.GenerateInfo(asset, "x"));

            // The asset and the item both pick up the new language without any explicit call.
            LocalizationManager.SetLanguage("de");
            Assert.Equal("Hallo", asset.ToString());
            Assert.Equal("Schwert", item.Title.GetEditorSafeText());

            LocalizationManager.SetLanguage("en");
            Assert.Equal("Hi", asset.Value);
            // A freshly created Item already reports its title as localized.
            Assert.True(ScriptableObject.CreateInstance<Item>().Title.HasBeenLocalized);
        }

        [Fact]
        public void LocalizedStringIsFilledInOnceProcessed()
        {
            Start();
            Use(Table("de", 0, E("ID", "Text-de")));
            // A plain string converts to a LocalizedString that reads back as
            // MissingLocalizationText.
            LocalizedString plain = "raw";
            var str = new LocalizedString("ID", "Text", "c");
            // With no language set yet, EnsureLocalized leaves the string unlocalized.
            str.EnsureLocalized();
            Assert.Equal((LocalizedString.MissingLocalizationText, false), ((string)plain, str.HasBeenLocalized));

            LocalizationManager.SetLanguage("de");
            Assert.Equal("Text-de", (string)str.EnsureLocalized());
            Assert.True(str.HasBeenLocalized);
            var empty = LocalizedString.Empty;
            // Empty localizes to an empty string.
            Assert.Equal("", empty.EnsureLocalized().Text);
            Assert.Equal("Text-de", ((ReadOnlySpan<char>)str).ToString());
        }

        [Fact]
        public void LazyStringRereadsAfterVersionChanges()
        {
            Start();
            Use(Table("de", 0, E("MENU_2", "Menü")));
            LocalizationManager.SetLanguage("en");
            var lazy = new LocalizedLazyString();
            // The id is the two parts joined, MENU + _2 = MENU_2. Under "en" this gives the
            // default, and after switching to "de" the same instance returns the table text
            // instead of a stale value.
            Assert.Equal("Menu", lazy.Get("MENU", "_2", "Menu"));

            LocalizationManager.SetLanguage("de");
            Assert.Equal("Menü", lazy.Get("MENU", "_2", "Menu"));
        }

        [Fact]
        public void UiTextPreprocessesAndRelocalizesOnNotifyUntilDestroyed()
        {
            Start();
            var suffix = new Suffix { Value = "!" };
            // Registering under "sfx" makes the {{sfx:b}} tag run Suffix on "b".
            TextPreProcessing.RegisterHandler("sfx", suffix);
            try
            {
                LocalizationManager.SetLanguage("en");
                var label = Label("a {{sfx:b}}", out var go);
                var ui = go.AddComponent<LocalizedUiText>().Set("m_id", "A").Set("m_text", label).Set("m_preprocessing", true);
                go.SetActive(true);
                // "a {{sfx:b}}" becomes "a " plus "b" plus Value.
                Assert.Equal("a b!", label.text);

                suffix.Value = "?";
                // Refresh reprocesses live labels, so the new suffix shows up.
                TextPreProcessing.Refresh();
                Assert.Equal("a b?", label.text);

                // Once the component is destroyed and a frame passes, Refresh leaves the label
                // alone and it keeps "a b?".
                UnityEngine.Object.Destroy(ui);
                Host.Frame();
                suffix.Value = ".";
                TextPreProcessing.Refresh();
                Assert.Equal("a b?", label.text);
            }
            finally
            {
                // Unregistering in finally keeps a failed assertion from leaving the handler
                // registered for other tests.
                TextPreProcessing.UnregisterHandler("sfx");
            }
        }

        [Fact]
        public void UiTextValidationFlagsMismatchedTagsAndForeignText()
        {
            Start();
            Label("plain", out var go);
            // Preprocessing is on, but the referenced label's text has no tags and the component
            // has no id.
            var ui = go.AddComponent<LocalizedUiText>().Set("m_text", Label("plain", out _)).Set("m_preprocessing", true);

            Assert.Equal("Preprocessing tags not detected, preprocessing should be disabled", ValidatorRunner.Validate(ui, "ValidatePreprocessing").Errors[0]);
            Assert.True(ValidatorRunner.Validate(ui, "ValidateText").HasErrors);
        }

        [Fact]
        public void DropdownLocalizesOptionsAddsMissingOnesAndRefreshesCaption()
        {
            Start();
            Use(Table("de", 0, E("LANG.EN", "Englisch"), E("LANG.DE", "Deutsch")));
            var go = new GameObject("dropdown");
            go.SetActive(false);
            var dropdown = go.AddComponent<TMP_Dropdown>();
            // The dropdown starts with one stale option and value 1, past the end of its only
            // option.
            dropdown.options.Add(new TMP_Dropdown.OptionData("old"));
            dropdown.captionText = go.AddComponent<TMP_Text>();
            dropdown.value = 1;
            var options = new List<LocalizedUiDropdown.OptionInfo> { new() { Id = "EN", Text = "English" }, new() { Id = "DE", Text = "German" } };
            // Option ids are the base id plus each Id, for example LANG. + EN = LANG.EN.
            go.AddComponent<LocalizedUiDropdown>().Set("m_dropdown", dropdown).Set("m_baseId", "LANG.").Set("m_options", options);
            go.SetActive(true);

            LocalizationManager.SetLanguage("de");

            // The stale option is gone and the two localized options remain. The caption shows the
            // second one, matching value 1.
            Assert.Equal(new[] { "Englisch", "Deutsch" }, dropdown.options.ConvertAll(o => o.text));
            Assert.Equal("Deutsch", dropdown.captionText.text);
        }
    }
}
