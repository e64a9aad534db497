using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using UnityEngine;

/// <summary>
/// Helper class that imports CSV files into localization tables.
/// </summary>
public static class LocalizationImport
{
    public static readonly string         NameKey         = ".name";
    public static readonly string         LocalizedNameKey = ".locname";
    public static readonly string         OrderKey        = ".order";
    public static readonly char           Delimiter       = ',';
    public static readonly char           Quote           = '"';
    public static readonly string         ColumnId        = "# Id";
    public static readonly string         ColumnEnglish   = "English text";
    public static readonly string         ColumnTranslated = "Translated text";
    public static readonly string         ColumnComment   = "Comment";
    public static readonly string         ColumnStatus    = "Status";
    public static readonly string         ColumnEnglishPrev = "Previous English text";
    private static readonly string m_quoteString           = new string(Quote, 1);
    /// <summary>
    /// A doubled quote escapes a quote inside a quoted field, so He said "hi" is written as "He
    /// said ""hi""".
    /// </summary>
    private static readonly string m_quoteReplacement      = new string(Quote, 2);

    /// <summary>
    /// Returns the text after the last dot of the file name without its final extension:
    /// "Menu.de-DE.csv" gives "de-DE", and "fr.csv" gives "fr".
    /// </summary>
    public static string GetLanguageCodeFromFileName(string fileName)
    {
        var name = Path.GetFileNameWithoutExtension(fileName);
        var dotPos = name.LastIndexOf('.');
        if (dotPos < 0) return name;
        return name.Substring(dotPos + 1);
    }

    /// <summary>
    /// Imports a CSV file as a basic CSV file containing the strings without formating for plural/gender.
    /// </summary>
    /// <param name="filePath">File path.</param>
    /// <param name="result">List where entries will be stored.</param>
    public static void ImportCSV(string filePath, List<LocalizationTableEntry> result)
    {
        using var file   = File.OpenText(filePath);
        var       reader = new CsvParser(file, 4096, Delimiter, Quote);

        // Read header
        reader.ReadRecord(m_tmpRecord);

        // Both the header and every row reuse the static m_tmpRecord list. Column positions come
        // only from the header, matched by name ignoring case.
        var idIndex         = m_tmpRecord.IndexOf(ColumnId, StringComparer.OrdinalIgnoreCase);
        var translatedIndex = m_tmpRecord.IndexOf(ColumnTranslated, StringComparer.OrdinalIgnoreCase);
        // ExportCSV labels the text column "Text" instead of "Translated text", so both layouts
        // import.
        if (translatedIndex == -1)
        {
            translatedIndex = m_tmpRecord.IndexOf("Text", StringComparer.OrdinalIgnoreCase);
        }

        // If a column is missing, nothing is added to result; the error is logged and no exception
        // is thrown.
        if (idIndex == -1 || translatedIndex == -1)
        {
            Debug.LogError($"Error importing localization CSV, columns '{ColumnId}' and '{ColumnTranslated}' not found in the file: {filePath}");
            return;
        }

        // Read entries
        while (!reader.EndOfFile)
        {
            reader.ReadRecord(m_tmpRecord);

            // Comment is always empty here. Rows starting with '#' or '.' are not filtered by this
            // method.
            result.Add(new LocalizationTableEntry(
                           m_tmpRecord.At(idIndex),
                           m_tmpRecord.At(translatedIndex),
                           string.Empty
                ));
        }
    }

    /// <summary>
    /// Imports a translations file
    /// </summary>
    /// <param name="filePath">Path to the CSV file</param>
    /// <param name="result">Target table in which the data will be written into</param>
    public static void ImportCSVFile(string filePath, LocalizationTable result)
    {
        using var file = File.OpenText(filePath);
        ImportCSV(file, filePath, result);
    }

    /// <summary>
    /// Imports a translation file
    /// </summary>
    /// <param name="csvReader">CSV file</param>
    /// <param name="filenameLanguageCodeHint">File name from which the language code is derived, following the pattern Name.Code.csv,
    /// where Name is any text and Code is the language code.</param>
    /// <param name="result">Target table in which the data will be written into</param>
    public static void ImportCSV(TextReader csvReader, string filenameLanguageCodeHint, LocalizationTable result)
    {
        var   reader  = new CsvParser(csvReader, 4096, Delimiter, Quote);
        var   strings = new List<LocalizationTableEntry>();

        while (ReadEntry(reader, out var entry))
        {
            // The header row "# Id,..." is skipped here as well, because its first field starts
            // with '#'. Rows with an empty ID are dropped.
            if (string.IsNullOrEmpty(entry.Id) || entry.Id.StartsWith("#"))
            {
                continue;
            }

            // IDs starting with '.' are table metadata and never become strings. Unknown dot keys
            // are ignored, and an .order value that is not an integer leaves Order unchanged.
            if (entry.Id.StartsWith("."))
            {
                if (entry.Id == NameKey)
                {
                    result.LanguageName = entry.Text;
                }
                else if (entry.Id == LocalizedNameKey)
                {
                    result.LocalizedName = entry.Text;
                }
                else if (entry.Id == OrderKey && int.TryParse(entry.Text, out var order))
                {
                    result.Order = order;
                }
            }
            else
            {
                strings.Add(entry);
            }
        }

        // The language code always comes from the file name, never from the file contents. Strings
        // is replaced as a whole, not merged.
        result.LanguageCode = GetLanguageCodeFromFileName(filenameLanguageCodeHint);
        result.Strings      = strings.ToArray();
    }

    /// <summary>
    /// Read a single record form the CSV file
    /// </summary>
    /// <param name="reader">CSV file</param>
    /// <param name="entry">Output where the result will be written into</param>
    /// <returns>True if a new record was read, False when the file has ended</returns>
    public static bool ReadEntry(CsvParser reader, out LocalizationTableEntry entry)
    {
        if (reader.EndOfFile)
        {
            entry = default;
            return false;
        }

        // Fields are taken by position, not by header: first Id, then Text, then Comment. A field
        // missing from a short row becomes null.
        entry.Id   = reader.ReadField();
        entry.Text = !reader.EndOfRecord ? reader.ReadField() : null;
        entry.Comment = !reader.EndOfRecord ? reader.ReadField() : null;
        // The remaining fields are consumed so the next call starts on the next record.
        while (!reader.EndOfRecord)
        {
            reader.ReadField();
        }
        return true;
    }

    /// <summary>
    /// Export all strings from the table in CSV format to the writer
    /// </summary>
    /// <param name="writer">Output where the result will be written into</param>
    public static void ExportFullDiff(LocalizationTable currentTable, LocalizationTable baseTable, LocalizationTable languageTable, StreamWriter writer, int minimumOrder = int.MinValue)
    {
        // ToDictionary throws when an ID repeats in the current or base table, compared ignoring
        // case, so "Menu" and "MENU" clash.
        var currentEntries = currentTable.Strings.ToDictionary(s => s.Id, s => s, StringComparer.OrdinalIgnoreCase);
        var baseEntries = baseTable.Strings.ToDictionary(s => s.Id, s => s, StringComparer.OrdinalIgnoreCase);
        var languageEntries = languageTable.Strings.ToDictionaryOverwrite(s => s.Id, s => s, StringComparer.OrdinalIgnoreCase);

        WriteEntry(writer, "# Id", "Translated text", "English text", "Status", "Comment", "Old English text");
        WriteEntry(writer, NameKey, languageTable.LanguageName, "Non-localized language name");
        WriteEntry(writer, LocalizedNameKey, languageTable.LocalizedName, "Localized language name");
        // The written order is never below minimumOrder: with minimumOrder 1000 and Order 3,
        // "1000" is written.
        WriteEntry(writer, OrderKey, Math.Max(minimumOrder, languageTable.Order).ToString(), "Order in which are tables loaded, when there's more than one table per language");

        List<LocalizationTableEntry> newEntries = new();
        List<Triple<LocalizationTableEntry, string, string>> modifiedEntries = new();
        List<Pair<LocalizationTableEntry, string>> unchangedEntries = new();

        // IDs missing from the language table are NEW. IDs present there but absent from base, or
        // whose English text differs from base, are MODIFIED; the rest are UNCHANGED. Language
        // entries whose ID is no longer current are not written.
        foreach (var entry in currentEntries)
        {
            if (!languageEntries.TryGetValue(entry.Key, out var oldTranslatedEntry))
            {
                newEntries.Add(entry.Value);
            }
            else
            {
                if (!baseEntries.TryGetValue(entry.Key, out var oldCurrentEntry))
                {
                    // If there was no old base to compare agains just flag it as modified
                    modifiedEntries.Add(new Triple<LocalizationTableEntry, string, string>(entry.Value, oldTranslatedEntry.Text, string.Empty));
                }
                else
                {
                    var currentText = entry.Value.Text;
                    var oldText = oldCurrentEntry.Text;

                    if (oldText != currentText)
                    {
                        modifiedEntries.Add(new Triple<LocalizationTableEntry, string, string>(entry.Value, oldTranslatedEntry.Text, oldText));
                    }
                    else
                    {
                        unchangedEntries.Add(new Pair<LocalizationTableEntry, string>(entry.Value, oldTranslatedEntry.Text));
                    }
                }
            }
        }

        // Rows are grouped as MODIFIED, then NEW, then UNCHANGED, each group in dictionary
        // enumeration order.
        foreach (var entry in modifiedEntries)
        {
            WriteEntry(writer, entry.Item1.Id, entry.Item2, entry.Item1.Text, "MODIFIED", entry.Item1.Comment, entry.Item3);
        }
        foreach (var entry in newEntries)
        {
            WriteEntry(writer, entry.Id, string.Empty, entry.Text, "NEW", entry.Comment, string.Empty);
        }
        foreach (var entry in unchangedEntries)
        {
            // Set the 'Old English text' to empty so that only modified keys have values in that column
            WriteEntry(writer, entry.Item1.Id, entry.Item2, entry.Item1.Text, "UNCHANGED", entry.Item1.Comment, string.Empty);
        }
    }

    /// <summary>
    /// Export all strings from the table in CSV format to the writer
    /// </summary>
    /// <param name="writer">Output where the result will be written into</param>
    public static void ExportCSV(LocalizationTable table, TextWriter writer, int minimumOrder = int.MinValue)
    {
        // Each row goes through the five-field overload, so the two unused trailing fields are
        // null and the row ends in two bare commas.
        WriteEntry(writer, "# Id", "Text", "Comment");
        WriteEntry(writer, NameKey, table.LanguageName, "Non-localized language name");
        WriteEntry(writer, LocalizedNameKey, table.LocalizedName, "Localized language name");
        WriteEntry(writer, OrderKey, Math.Max(minimumOrder, table.Order).ToString(), "Order in which are tables loaded, when there's more than one table per language");

        foreach (var entry in table.Strings)
        {
            WriteEntry(writer, entry.Id, entry.Text, entry.Comment);
        }
    }

    /// <summary>
    /// Export all strings from the table in CSV format to the writer
    /// </summary>
    /// <param name="writer">Output where the result will be written into</param>
    public static void ExportDualCSV(LocalizationTable fullTable, LocalizationTable partialTranslation, TextWriter writer, int minimumOrder = int.MinValue)
    {
        WriteEntry(writer, "# Id", "Translated text", "Original text", "Comment");
        WriteEntry(writer, NameKey, fullTable.LanguageName, "Non-localized language name");
        WriteEntry(writer, LocalizedNameKey, fullTable.LocalizedName, "Localized language name");
        WriteEntry(writer, OrderKey, Math.Max(minimumOrder, fullTable.Order).ToString(), "Order in which are tables loaded, when there's more than one table per language");

        // ToDictionary throws if the partial table repeats an ID.
        var translatedValues = partialTranslation.Strings.ToDictionary(k => k.Id, v => v.Text, StringComparer.OrdinalIgnoreCase);
        foreach (var entry in fullTable.Strings)
        {
            // The arguments fill the overload's text, comment and status slots with translation,
            // original text and comment, which matches the four header columns. An ID with no
            // translation gets "".
            WriteEntry(writer, entry.Id,
                translatedValues.TryGetValue(entry.Id, out var translation) ? translation : string.Empty,
                entry.Text, entry.Comment);
        }
    }


    /// <summary>
    /// Export all strings from the table in CSV format to the writer
    /// </summary>
    /// <param name="writer">Output where the result will be written into</param>
    public static void ExportDiffCSV(LocalizationTable table, LocalizationTable baseTable, TextWriter writer, int minimumOrder = int.MinValue)
    {
        // Built only for the DELETED check below, yet it still throws on duplicate IDs in table.
        var currentEntries = table.Strings.ToDictionary(s => s.Id, s => s, StringComparer.OrdinalIgnoreCase);
        var baseEntries = baseTable.Strings.ToDictionary(s => s.Id, s => s, StringComparer.OrdinalIgnoreCase);

        WriteEntry(writer, "# Id", "Text", "Comment", "Status", "Previous text version");
        WriteEntry(writer, NameKey, table.LanguageName, "Non-localized language name");
        WriteEntry(writer, LocalizedNameKey, table.LocalizedName, "Localized language name");
        WriteEntry(writer, OrderKey, Math.Max(minimumOrder, table.Order).ToString(), "Order in which are tables loaded, when there's more than one table per language");

        // NEW gets an empty previous field, MODIFIED gets the base text, and an unchanged ID gets
        // an empty quoted status.
        foreach (var entry in table.Strings)
        {
            var status = "NEW";
            string previousText = null;
            if (baseEntries.TryGetValue(entry.Id, out var baseEntry))
            {
                if (entry.Text != baseEntry.Text)
                {
                    status = "MODIFIED";
                    previousText = baseEntry.Text;
                }
                else
                {
                    status = "";
                    previousText = "";
                }
            }
            WriteEntry(writer, entry.Id, entry.Text, entry.Comment, status, previousText);
        }
        // IDs found only in base are appended after all current rows as DELETED, with empty text
        // and the base text in the previous-version column.
        foreach (var entry in baseEntries)
        {
            if (!currentEntries.TryGetValue(entry.Key, out var val))
            {
                WriteEntry(writer, entry.Key, string.Empty, entry.Value.Comment, "DELETED", entry.Value.Text);
            }
        }
    }

    /// <summary>
    /// The six-column layout is used only by ExportFullDiff; the field order must match its header.
    /// </summary>
    private static void WriteEntry(TextWriter writer, string id, string translatedText, string englishText,
        string status, string comment, string oldEnglishText)
    {
        WriteField(writer, id);
        WriteField(writer, translatedText);
        WriteField(writer, englishText);
        WriteField(writer, status);
        WriteField(writer, comment);
        WriteField(writer, oldEnglishText, false);
        writer.WriteLine();
    }

    private static void WriteEntry(TextWriter writer, string id, string text, string comment,
        string status = null, string previousVersion = null)
    {
        WriteField(writer, id);
        WriteField(writer, text);
        WriteField(writer, comment);
        WriteField(writer, status);
        WriteField(writer, previousVersion, false);
        writer.WriteLine();
    }

    /// <summary>
    /// Every non-null value is quoted whatever its content, so commas and line breaks inside a
    /// value stay in one field. Null writes nothing, which gives an empty unquoted field; an empty
    /// string gives "". The last field of a row passes false, so no trailing delimiter is written.
    /// </summary>
    private static void WriteField(TextWriter writer, string value, bool addDelimiter = true)
    {
        if (value != null)
        {
            writer.Write(Quote);
            writer.Write(value.Replace(m_quoteString, m_quoteReplacement));
            writer.Write(Quote);
        }

        if (addDelimiter)
        {
            writer.Write(Delimiter);
        }
    }

    private static List<string> m_tmpRecord = new(8);
}
