/*
 * Covers the text pipeline: tag pre-processing with registered handlers and change notification,
 * in-place string mutation, formatting onto TMP_Text labels, content hashing, ValueFormatter's
 * dispatch by interface, and NumericValue's type-preserving boxing. Handlers are global
 * registrations keyed by tag name, so each test that registers "up" removes it again in a finally
 * block, keeping later tests from seeing it. Upper, Counter, Price and Temperature are minimal
 * implementations of the interfaces under test. NewText and ProcessWithUpper bundle the world
 * reset with the setup each group of tests needs.
 */
using System;
using System.Text;
using Rock.Text;
using TMPro;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class TextTests
    {
        /// <summary>
        /// Receives the payload after the tag name and writes it upper-cased, so {{up:bc}} becomes
        /// BC.
        /// </summary>
        class Upper : ITextPreProcessor
        {
            public void Handle(StringSpan input, StringBuilder output)
            {
                output.Append(input.ToString().ToUpperInvariant());
            }
        }

        /// <summary>
        /// Counts Notify calls, so the Refresh test can check that a listener is reached only while
        /// it is added.
        /// </summary>
        class Counter : ITextPreProcessingNotify
        {
            public int Calls;

            public void Notify()
            {
                Calls++;
            }
        }

        struct Price : IFormattableValue
        {
            public int Cents;

            public void Write(FormatArgs args, StringBuilder result)
            {
                // Splits cents into whole and fractional parts. 1234 gives 12 and 34, printing
                // 12.34. 5 gives 0 and 05, printing 0.05, because the "00" format pads the
                // fraction.
                result.Append(Cents / 100).Append('.').Append((Cents % 100).ToString("00"));
            }
        }

        static TMP_Text NewText()
        {
            Host.Reset();
            // Resets the world, then returns a fresh label component for the SetText tests.
            return new GameObject("label").AddComponent<TMP_Text>();
        }

        [Fact]
        public void ProcessRunsRegisteredHandlersAndCopiesTheRest()
        {
            Host.Reset();
            TextPreProcessing.RegisterHandler("up", new Upper());
            try
            {
                var result = new StringBuilder();

                // Known tags are replaced and the surrounding text is kept. The unknown {{no:x}}
                // is copied verbatim. Process returns true because at least one tag was handled.
                bool handled = TextPreProcessing.Process("a {{up:bc}} d {{no:x}} {{up:e}}!", result);

                Assert.True(handled);
                Assert.Equal("a BC d {{no:x}} E!", result.ToString());
                // HasTags recognises tag syntax even when no handler is registered for the key.
                Assert.True(TextPreProcessing.HasTags("{{no:x}}"));
            }
            finally
            {
                // UnregisterHandler returns true when a handler was actually removed, so this also
                // checks the registration took effect.
                Assert.True(TextPreProcessing.UnregisterHandler("up"));
            }
        }

        /// <summary>
        /// Returns both the handled flag and the produced text. The handler is unregistered in
        /// finally even if Process throws.
        /// </summary>
        static bool ProcessWithUpper(string text, out string result)
        {
            Host.Reset();
            TextPreProcessing.RegisterHandler("up", new Upper());
            try
            {
                var output = new StringBuilder();
                bool handled = TextPreProcessing.Process(text, output);
                result = output.ToString();
                return handled;
            }
            finally
            {
                TextPreProcessing.UnregisterHandler("up");
            }
        }

        /// <summary>
        /// {{bad}} has no colon separator, so it is copied as-is. Processing continues, so the
        /// later {{up:c}} is still handled whether or not a handled tag came before it.
        /// </summary>
        [Theory]
        [InlineData("a {{bad}} b: {{up:c}}", "a {{bad}} b: C")]
        [InlineData("{{up:a}} {{bad}} b: {{up:c}}", "A {{bad}} b: C")]
        public void ProcessSkipsATagWithoutSeparator(string text, string expected)
        {
            Assert.True(ProcessWithUpper(text, out var result));
            Assert.Equal(expected, result);
        }

        /// <summary>
        /// When no tag is handled, Process returns false but still writes the input unchanged into
        /// the output. That includes unknown keys and an unclosed tag.
        /// </summary>
        [Theory]
        [InlineData("plain text")]
        [InlineData("{{no:x}} only unknown keys")]
        [InlineData("{{up:unclosed")]
        public void ProcessWithoutAHandledTagCopiesTheText(string text)
        {
            Assert.False(ProcessWithUpper(text, out var result));
            Assert.Equal(text, result);
        }

        [Fact]
        public void RegisterHandlerOutsidePlayModeThrows()
        {
            Host.Reset();
            // Registration needs play mode. With isPlaying false it throws and registers nothing,
            // so the following unregister finds nothing to remove.
            Application.isPlaying = false;

            Assert.Throws<InvalidOperationException>(() => TextPreProcessing.RegisterHandler("edit", new Upper()));
            Assert.False(TextPreProcessing.UnregisterHandler("edit"));
        }

        [Fact]
        public void RefreshBumpsVersionAndNotifiesListeners()
        {
            var counter = new Counter();
            // There is no Host.Reset here, so Version is read first and the assertion is made
            // relative to it.
            int version = TextPreProcessing.Version;
            TextPreProcessing.AddNotify(counter);

            TextPreProcessing.Refresh();
            TextPreProcessing.RemoveNotify(counter);
            TextPreProcessing.Refresh();

            // Each Refresh raises Version by one whether or not listeners remain. The counter was
            // removed before the second call, so it was notified once.
            Assert.Equal(version + 2, TextPreProcessing.Version);
            Assert.Equal(1, counter.Calls);
        }

        [Fact]
        public void MutateWritesIntoTheStringOrMakesANewOne()
        {
            // On a null string, Mutate allocates a new one, 8 chars long here. It copies the 5
            // chars starting at index 2 ("hello") and writes a \0 after them.
            string text = ((string)null).Mutate("xxhello".ToCharArray(), 2, 5);
            Assert.Equal(8, text.Length);
            Assert.Equal("hello\0", text.Substring(0, 6));

            // The 3 chars fit, so Mutate writes into the same string instance. "hey" overwrites
            // the start, a \0 follows, and the old 'o' and trailing \0 stay in place.
            Assert.Same(text, text.Mutate("hey".ToCharArray(), 0, 3));
            Assert.Equal("hey\0o\0", text.Substring(0, 6));
            // A StringBuilder source behaves the same way: "a" and a \0 overwrite the first two
            // chars, and the remaining old chars stay behind them.
            Assert.Same(text, text.Mutate(new StringBuilder("a")));
            Assert.Equal("a\0y\0o\0", text.Substring(0, 6));

            // 18 chars do not fit in the 8-char string, so a new 32-char string is returned
            // instead of the old instance.
            string grown = text.Mutate(new StringBuilder("a much longer text"));
            Assert.NotSame(text, grown);
            Assert.Equal(32, grown.Length);
            Assert.Equal("a much longer text\0", grown.Substring(0, 19));
        }

        [Fact]
        public void SetTextFormatWritesTheFormattedText()
        {
            var text = NewText();

            // Composite format placeholders take their format specifiers, so 1.5f with 0.00
            // becomes 1.50.
            text.SetTextFormat("{0} of {1:0.00}", 3, 1.5f);
            Assert.Equal("3 of 1.50", text.text);
            // A NumericValue built from a float is formatted by its value, and "0" rounds 42.4 to
            // 42.
            text.SetTextFormat("{0:0} %", (NumericValue)42.4f);
            Assert.Equal("42 %", text.text);
            // A StringBuilder argument is written as its current content.
            text.SetTextFormat("[{0}]", new StringBuilder("hi"));
            Assert.Equal("[hi]", text.text);
        }

        [Fact]
        public void SetTextValueWritesOneValue()
        {
            var text = NewText();

            // DecimalPlaces caps the fraction without padding it. 2.5 stays 2.5, and 1.23456
            // becomes 1.23.
            text.SetTextValue(2.5f, new FormatArgs { DecimalPlaces = 2 });
            Assert.Equal("2.5", text.text);
            text.SetTextValue(1.23456, new FormatArgs { DecimalPlaces = 2 });
            Assert.Equal("1.23", text.text);
            text.SetTextValue("plain");
            Assert.Equal("plain", text.text);
        }

        [Fact]
        public void SetTextValueLetsAFormattableValueWriteItself()
        {
            var text = NewText();
            TextPreProcessing.RegisterHandler("up", new Upper());
            try
            {
                // Price implements IFormattableValue, so its own Write produces the label text.
                text.SetTextValue(new Price { Cents = 1234 });
                Assert.Equal("12.34", text.text);
                text.SetTextValue(new Price { Cents = 5 }.AsSubformat());
                Assert.Equal("0.05", text.text);
                // CreateSubformat runs tag pre-processing, which is why Upper is registered for
                // this test. {{up:you}} becomes YOU.
                text.SetTextValue(TextPreProcessing.CreateSubformat("Hi {{up:you}}"));
                Assert.Equal("Hi YOU", text.text);
            }
            finally
            {
                TextPreProcessing.UnregisterHandler("up");
            }
        }

        [Fact]
        public void TextHashChangesOnlyWithTheContent()
        {
            // HasChanged hashes the given content, compares it with the stored hash and stores the
            // new one. A string, a StringBuilder and a char range with the same text count as
            // equal.
            var hash = new TextHash();

            Assert.True(hash.HasChanged("abc"));
            Assert.False(hash.HasChanged(new StringBuilder("abc")));
            Assert.False(hash.HasChanged("abc".ToCharArray(), 0, 3));
            Assert.True(hash.HasChanged("abd"));
            // Passing the stored Hash value itself reports no change.
            Assert.False(hash.HasChanged(hash.Hash));
        }

        [Theory]
        [InlineData(42, "D4", "0042")]
        [InlineData(200u, "X", "C8")]
        [InlineData(-7L, "", "-7")]
        [InlineData(true, "", "True")]
        [InlineData(1.5f, "0.00", "1.50")]
        [InlineData(0.1f, "", "0.1")]
        [InlineData('x', "", "x")]
        [InlineData("word", "", "word")]
        public void ValueFormatterWritesConvertiblesWithTheFormat(object value, string format, string expected)
        {
            // The default formatter is used through its IConvertible view. D4 pads 42 to 0042, and
            // X turns 200 into C8.
            var formatter = (ITextFormatter<IConvertible>)ValueFormatter.Default;
            var output = new TextBuilder(16);

            formatter.Format((IConvertible)value, output, format);

            Assert.Equal(expected, output.Value);
        }

        class Temperature : ITextFormattable
        {
            /// <summary>
            /// Writes a fixed "20 " followed by whatever format string it receives, so the test can
            /// check that the format is passed through.
            /// </summary>
            public void Format(TextBuilder output, StringSpan format)
            {
                output.Append("20 " + format.ToString());
            }
        }

        [Fact]
        public void ValueFormatterLetsFormattablesWriteThemselves()
        {
            var output = new TextBuilder(16);
            ITextFormatter formatter = ValueFormatter.Default;

            ((ITextFormatter<ITextFormattable>)formatter).Format(new Temperature(), output, "C");

            Assert.Equal("20 C", output.Value);
            // GetFormattedType maps a concrete type to the interface the formatter handles. It
            // gives null when none applies, as for GameObject.
            Assert.Equal(typeof(ITextFormattable), formatter.GetFormattedType(typeof(Temperature)));
            Assert.Equal(typeof(IConvertible), formatter.GetFormattedType(typeof(int)));
            Assert.Null(formatter.GetFormattedType(typeof(GameObject)));
        }

        [Fact]
        public void NumericValueRemembersItsPrimitiveType()
        {
            // Create keeps the static primitive type, and Unbox recovers it from a boxed object,
            // so both report ushort and short.
            NumericValue created = NumericValueExtensions.Create((ushort)7);
            NumericValue unboxed = NumericValueExtensions.Unbox((object)(short)-2);

            Assert.Equal(typeof(ushort), created.Type);
            Assert.Equal((ushort)7, created.AsObject());
            Assert.Equal(typeof(short), unboxed.Type);
            Assert.Equal((short)-2, NumericValueExtensions.Box(unboxed));
            // GetValue converts the stored short -2 to an int -2.
            Assert.Equal(-2, unboxed.GetValue<int>());
            Assert.Equal(2.5, ((NumericValue)2.5f).GetValue<double>());
        }

        /// <summary>
        /// ConcatFormat formats by the stored original type. ulong.MaxValue prints all 20 digits,
        /// 0.1f prints as 0.1, and -5 takes the negative section of +0;-0.
        /// </summary>
        [Theory]
        [InlineData(true, "{0}", "True")]
        [InlineData('c', "<{0}>", "<c>")]
        [InlineData((byte)200, "{0:X}", "C8")]
        [InlineData(-5, "{0:+0;-0}", "-5")]
        [InlineData(ulong.MaxValue, "{0}", "18446744073709551615")]
        [InlineData(2.5f, "{0:0.0}", "2.5")]
        [InlineData(0.1f, "{0}", "0.1")]
        public void ConcatFormatWritesANumericValueByItsOriginalType(object value, string format, string expected)
        {
            NumericValue numeric = NumericValueExtensions.Unbox(value);

            string text = new StringBuilder().ConcatFormat(format.AsSpan(), numeric).ToString();

            Assert.Equal(expected, text);
        }
    }
}
