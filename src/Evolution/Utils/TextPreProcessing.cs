/*
 * Expands tags of the form "{{key:data}}" by handing data to the handler registered under key,
 * which writes its output in place of the tag. Tags whose key has no handler are copied unchanged.
 * Process copies the text before the first handled tag, then ContinueProcessing walks the
 * remaining tags from where parsing stopped. Refresh increments Version and notifies every
 * registered listener.
 */
using Rock.Text;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
public static class TextPreProcessing
{
    /// <summary>
    /// Holds raw text and expands its tags only when Write is called during formatting.
    /// </summary>
    public struct ProcessedString : IFormattableValue
    {
        public readonly string Text;
        public ProcessedString(string text)
        {
            Text = text;
        }
        public void Write(FormatArgs args, StringBuilder result)
        {
            Process(Text, result);
        }
    }
    public const string OpenTag = "{{";
    public const string CloseTag = "}}";
    public const string SeparatorTag = ":";
    private static int m_version = 1;
    private static Dictionary<StringSpan, ITextPreProcessor> m_handlers = new Dictionary<StringSpan, ITextPreProcessor>(16);
    private static HashSet<ITextPreProcessingNotify> m_notify = new HashSet<ITextPreProcessingNotify>(64);

    public static int Version => m_version;
    public static DictionaryReader<StringSpan, ITextPreProcessor> Handlers => m_handlers;

    public static bool AddNotify(ITextPreProcessingNotify notify)
    {
        return m_notify.Add(notify);
    }
    public static bool RemoveNotify(ITextPreProcessingNotify notify)
    {
        return m_notify.Remove(notify);
    }
    public static void RegisterHandler(string key, ITextPreProcessor processor)
    {
        // Handlers can be registered only in play mode; an existing handler under the same key is
        // replaced.
        if (!Application.isPlaying)
        {
            throw new InvalidOperationException("Cannot register handler in edit mode");
        }
        m_handlers[key] = processor;
    }
    public static bool UnregisterHandler(string key)
    {
        return m_handlers.Remove(key);
    }
    /// <summary>
    /// Version goes up on every call, so holders of an older value can tell their output may be
    /// stale.
    /// </summary>
    public static void Refresh()
    {
        m_version++;
        foreach(var handler in m_notify) 
        {
            handler.Notify();
        }
    }
    public static Subformat<ProcessedString> CreateSubformat(string text)
    {
        return new ProcessedString(text);
    }
    public static bool Process(string originalText, StringBuilder result)
    {
        if (m_handlers.Count > 0)
        {            
            int offset = 0;
            // TryParse advances offset past each tag it reads, including tags whose key has no
            // handler.
            while(TryParse(originalText, ref offset, out var key, out var data))
            {
                if (!m_handlers.TryGetValue(key, out var processor))
                {
                    // A skipped tag needs no output here, because the prefix copied from index 0
                    // at the first handled tag includes it verbatim.
                    continue;
                }
                // key.Index minus the length of "{{" is where the tag starts.
                result.Append(originalText, 0, key.Index - OpenTag.Length);
                processor.Handle(data, result);
                ContinueProcessing(originalText, offset, result);
                return true;
            }
        }        
        // Reached when no handlers are registered or no tag has a handler; the text is copied as
        // is and false is returned.
        result.Append(originalText);
        return false;
    }
    private static void ContinueProcessing(string text, int offset, StringBuilder result)
    {
        int lastOffset = offset;
        while(true)
        {
            if (!TryParse(text, ref offset, out var key, out var data))
            {
                break;
            }
            if (m_handlers.TryGetValue(key, out var processor))
            {
                // Copies the plain text between the previous tag and this one, then the handler's
                // output replaces the tag.
                result.Append(text, lastOffset, key.Index - OpenTag.Length - lastOffset);
                processor.Handle(data, result);
            }
            else
            {
                // An unhandled tag is copied together with the text before it.
                result.Append(text, lastOffset, offset - lastOffset);
            }
            lastOffset = offset;
        }
        // Adds whatever follows the last parsed tag.
        result.Append(text, offset, text.Length - offset);
    }
    public static bool HasTags(string text)
    {
        int offset = 0;
        return TryParse(text, ref offset, out _, out _);
    }
    public static bool TryParse(string text, ref int offset, out StringSpan key, out StringSpan data)
    {
        int openTag = text.IndexOf(OpenTag, offset, StringComparison.Ordinal);
        if (openTag < 0)
        {
            key = default;
            data = default;
            return false;
        }
        openTag += OpenTag.Length;
        int separator = text.IndexOf(SeparatorTag, openTag, StringComparison.Ordinal);
        if (separator < 0)
        {
            key = default;
            data = default;
            return false;
        }
        // Looks for "}}" only between "{{" and the separator; a hit means a tag without a key,
        // such as "{{x}}", so parsing restarts after it.
        int keyClose = text.IndexOf(CloseTag, openTag, separator - openTag, StringComparison.Ordinal);
        if (keyClose >= 0)
        {
            int next = keyClose + CloseTag.Length;
            if (!TryParse(text, ref next, out key, out data))
            {
                return false;
            }
            offset = next;
            return true;
        }
        // For "a{{b:c}}d": "{{" is found at 1, so the key starts at 3. The separator is at 4,
        // giving key "b". Data runs from 5 to the "}}" at 6, giving "c", and offset becomes 8.
        key = new StringSpan(text, openTag, separator - openTag);
        int dataOffset = separator + SeparatorTag.Length;
        int closeTag = text.IndexOf(CloseTag, dataOffset, StringComparison.Ordinal);
        if (closeTag < 0)
        {
            data = default;
            return false;
        }
        data = new StringSpan(text, dataOffset, closeTag - dataOffset);
        offset = closeTag + CloseTag.Length;
        return true;
    }
}
