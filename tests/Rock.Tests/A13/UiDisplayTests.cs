/*
 * Tests for the UI displays: numeric, string, sprite, progress bar, toggle group, world bool
 * toggle and formatter. Each test builds components on a fresh host and activates them. It then
 * pushes values, either with Bind or through a source, Controller and Host.Frame, and checks the
 * Unity component the display writes. Tests that show localized text call Start first, which also
 * sets the default language.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rock.Tests.UiBindingTests;

namespace Rock.Tests
{
    public class UiDisplayTests
    {
        /// <summary>
        /// Prefixes the id with "a13." and uses text as the format, so tests can pass inline
        /// formats such as "&lt;{0:0.0}&gt;".
        /// </summary>
        internal static LocalizedString Text(string id, string text) => new LocalizedString("a13." + id, text, "");

        /// <summary>A fresh world with the localization started, as the game does before its UI shows.</summary>
        internal static void Start()
        {
            Host.Reset();
            LocalizationManager.SetLanguage(LocalizationManager.DefaultLanguageCode);
        }

        [Fact]
        public void NumericDisplay_FormatsTheValue_SymbolsForNaNAndInfinity_IntegerMode()
        {
            Start();
            var go = Scene();
            var text = go.AddComponent<TextMeshProUGUI>();
            var display = go.AddComponent<UiNumericDisplay>().Set("m_text", text).Set("m_textFormat", Text("numeric", "<{0:0.0}>"));
            go.SetActive(true);

            // 2.25 through "0.0" prints 2.3. NaN and infinities skip the number format and become
            // "-" and "-∞", but the brackets from the format remain.
            display.Bind(2.25f);
            Assert.Equal("<2.3>", text.text);
            display.Bind(float.NaN);
            Assert.Equal("<->", text.text);
            display.Bind(double.NegativeInfinity);
            Assert.Equal("<-∞>", text.text);
            // Integer mode drops the fraction before formatting, so 7.9 becomes 7 and "0.0" prints
            // 7.0.
            display.Integer = true;
            display.Bind(7.9f);
            Assert.Equal("<7.0>", text.text);
        }

        [Fact]
        public void StringDisplay_BindsStringGetterOrStringBuilderWriter_VersionOnlyOnChange()
        {
            Start();
            var go = Scene();
            var source = go.AddComponent<BindingSource>();
            var nameText = go.AddComponent<TextMeshProUGUI>();
            var described = new GameObject("d").AddComponent<TextMeshProUGUI>();
            var name = go.AddComponent<UiStringDisplay>().Set("m_text", nameText).Set("m_textFormat", Text("name", "[{0}]"));
            var writer = go.AddComponent<UiStringDisplay>().Set("m_text", described).Set("m_textFormat", Text("plain", "{0}"));
            // Both displays are bound to the same source; "named Ada" is what the source's
            // Describe member yields from Name.
            Controller(go, source, Bind("Name", name), Bind("Describe", writer));
            go.SetActive(true);

            source.Name = "Ada";
            Host.Frame();
            Assert.Equal("[Ada]", nameText.text);
            Assert.Equal("named Ada", described.text);
            // Version must not move over a frame in which Name did not change, while the case-only
            // change to "ADA" still counts as a change.
            int version = name.Version;
            Host.Frame();
            Assert.Equal(version, name.Version);
            source.Name = "ADA";
            Host.Frame();
            Assert.Equal("[ADA]", nameText.text);
        }

        [Fact]
        public void SpriteDisplay_SetsTheImageOverrideSprite()
        {
            Host.Reset();
            var go = Scene();
            var image = go.AddComponent<Image>();
            var display = go.AddComponent<UiSpriteDisplay>().Set("m_image", image);
            go.SetActive(true);
            var sprite = Ui.Sprite(4, 4);
            display.Bind(sprite);
            Assert.Same(sprite, image.overrideSprite);
        }

        [Fact]
        public void ProgressBar_FillsSliderImageAndText_EmptyAndFullTexts_NaNAsZero()
        {
            Start();
            var go = Scene();
            var bar = go.AddComponent<UiProgressBar>();
            // Progress is measured between EmptyValue 2 and FullValue 6, then mapped onto the
            // slider's own 10 to 20 range.
            bar.Bar = new GameObject("s").AddComponent<Slider>();
            bar.Bar.minValue = 10;
            bar.Bar.maxValue = 20;
            bar.FillImage = new GameObject("i").AddComponent<Image>();
            bar.Text = new GameObject("t").AddComponent<TextMeshProUGUI>();
            bar.EmptyValue = 2;
            bar.FullValue = 6;
            bar.FullText = Text("done", "Done");
            go.SetActive(true);

            // 3 gives (3 - 2) / (6 - 2) = 0.25, so the slider reads 10 + 0.25 × 10 = 12.5, the
            // fill 0.25 and the text 25 %.
            bar.Bind(3f);
            Assert.Equal((12.5f, 0.25f, "25 %"), (bar.Bar.value, bar.FillImage.fillAmount, bar.Text.text));
            // 9 is past FullValue, so FullText replaces the percentage.
            bar.Bind(9f);
            Assert.Equal("Done", bar.Text.text);
            // NaN is stored as 0 in Value, which lies below EmptyValue and shows as no progress.
            bar.Bind(float.NaN);
            Assert.Equal((0f, 0f, "0 %"), (bar.Value.AsFloat, bar.FillImage.fillAmount, bar.Text.text));
        }

        [Fact]
        public void ToggleGroup_NearestToggleOn_UserChoiceWrittenToSource_LastToggleCannotTurnOff()
        {
            Host.Reset();
            var go = Scene();
            var source = go.AddComponent<TestSource>();
            var toggles = new[] { new GameObject("a").AddComponent<Toggle>(), new GameObject("b").AddComponent<Toggle>(), new GameObject("c").AddComponent<Toggle>() };
            var group = go.AddComponent<UiToggleGroup>().Set("m_elements", new[]
            {
                new UiToggleGroup.Element { Toggle = toggles[0], Value = 0 },
                new UiToggleGroup.Element { Toggle = toggles[1], Value = 10 },
                new UiToggleGroup.Element { Toggle = toggles[2], Value = 20 },
            });
            Controller(go, source, Bind("Float", group));
            go.SetActive(true);

            // 12 is 2 from 10 and 8 from 20, so only the toggle for 10 turns on.
            source.Float = 12;
            Host.Frame();
            Assert.Equal((false, true, false), (toggles[0].isOn, toggles[1].isOn, toggles[2].isOn));

            // A user switch to the 20 toggle is written to the source on the next frame and turns
            // the other toggles off.
            toggles[2].isOn = true;
            Host.Frame();
            Assert.Equal(20f, source.Float);
            Assert.Equal((false, false, true), (toggles[0].isOn, toggles[1].isOn, toggles[2].isOn));

            // Turning off the only toggle that is on is refused at once, with no frame needed.
            toggles[2].isOn = false;
            Assert.True(toggles[2].isOn);
        }

        [Fact]
        public void WorldBoolToggle_ShowsEnableOrDisableObjects_ControlsEmitValues()
        {
            Host.Reset();
            var go = Scene();
            var on = new GameObject("on");
            var off = new GameObject("off");
            var toggle = go.AddComponent<WorldBoolToggle>();
            toggle.EnableObjects = new[] { on };
            toggle.DisableObjects = new[] { off };
            go.SetActive(true);

            toggle.Bind(true);
            Assert.Equal((true, false), (on.activeSelf, off.activeSelf));
            toggle.Bind(false);
            Assert.Equal((false, true), (on.activeSelf, off.activeSelf));

            // The control methods accept null event data. Toggle flips the output to true,
            // SetControlDisabled sets it to false, and the two emissions leave OutputVersion at 2.
            toggle.Toggle(null);
            Assert.True(toggle.OutputValue);
            toggle.SetControlDisabled(null);
            Assert.Equal((false, 2), (toggle.OutputValue, toggle.OutputVersion));
        }

        [Fact]
        public void Formatter_RefreshesOnArgumentVersionChange_NumericFormatterSymbolsAndIntegers()
        {
            Start();
            var go = Scene();
            var text = go.AddComponent<TextMeshProUGUI>();
            var count = go.AddComponent<NumericFormatter>();
            var total = go.AddComponent<NumericFormatter>();
            // Only count is in integer mode, so 3.7 prints as 3 while total keeps its value.
            count.Integer = true;
            go.AddComponent<UiFormatter>().Set("m_mesh", text).Set("m_formatString", Text("of", "{0} of {1} {2}"))
                .Set("m_arguments", new UiProperty[] { count, total, null });
            go.SetActive(true);

            count.Bind(3.7f);
            total.Bind(float.PositiveInfinity);
            Host.Frame();
            Assert.Equal("3 of ∞ ", text.text);

            // Text is rewritten only when an argument's version changes. The outside edit
            // therefore survives a quiet frame, until total changes to NaN, shown as "-".
            text.text = "stale";
            Host.Frame();
            Assert.Equal("stale", text.text);
            total.Bind(double.NaN);
            Host.Frame();
            Assert.Equal("3 of - ", text.text);
        }
    }
}
