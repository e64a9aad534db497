/*
 * Tests for world-space displays, which turn bound numbers, strings, sprites and enum values into
 * text, transforms, active flags, materials and texture offsets. Most tests call Bind after
 * activation and read the target object at once. The enum material test goes through a source,
 * Controller and frames, and the formatter test needs one frame. Position, rotation, UV and dial
 * tests map value 0 to the zero point or minimum and 1 to the one point or maximum. Values outside
 * 0 to 1 are not clamped where tested.
 */
using TMPro;
using UnityEngine;
using Rock.Collections;
using Xunit;
using static Rock.Tests.UiBindingTests;

namespace Rock.Tests
{
    public class WorldDisplayTests
    {
        [Fact]
        public void EnumMaterials_MatchingItemMaterial_NoMatchRestoresSharedMaterial()
        {
            Host.Reset();
            var go = Scene();
            var source = go.AddComponent<BindingSource>();
            var renderer = new GameObject("r").AddComponent<SpriteRenderer>();
            // The named shared material must come back when no item matches.
            var baseMaterial = renderer.sharedMaterial = new Material((Shader) null) { name = "base" };
            var red = new Material((Shader) null) { name = "red" };
            go.AddComponent<WorldEnumMaterials>().Set("m_renderers", new Renderer[] { renderer })
                .Set("m_states", new[] { new WorldEnumMaterials.Item { EnumValue = "Red", Material = red } });
            Controller(go, source, Bind("Color", go.GetComponent<WorldEnumMaterials>()));
            go.SetActive(true);

            // Green has no item. The asserts check that Red swaps in its material and that Blue,
            // also unmatched, restores the base shared material.
            source.Color = SourceColor.Green;
            Host.Frame();
            source.Color = SourceColor.Red;
            Host.Frame();
            Assert.Same(red, renderer.material);
            source.Color = SourceColor.Blue;
            Host.Frame();
            Assert.Same(baseMaterial, renderer.material);
        }

        [Fact]
        public void Formatter_WritesStringFormatOfItsUiPropertiesEachUpdate()
        {
            Host.Reset();
            var go = Scene();
            var mesh = go.AddComponent<TextMeshPro>();
            var number = go.AddComponent<NumericFormatter>();
            // The argument is the NumericFormatter itself, never bound, and is formatted as an
            // object. The mesh therefore shows the component's name and type.
            go.AddComponent<WorldFormatter>().Set("m_mesh", mesh).Set("m_formatString", "<{0}>").Set("m_arguments", new UiProperty[] { number });
            go.SetActive(true);
            Host.Frame();
            Assert.Equal("<ui (NumericFormatter)>", mesh.text);
        }

        [Fact]
        public void NumericDisplay_Symbols_NegativeFormatWithAbsoluteValue_ZeroText_Integer()
        {
            Host.Reset();
            var go = Scene();
            var display = go.AddComponent<WorldNumericDisplay>();
            display.Text = go.AddComponent<TextMeshPro>();
            display.TextFormat = "{0:0.00}";
            display.NegativeFormat = "minus {0:0.0}";
            display.Zero = "none";
            go.SetActive(true);

            // 1.5 uses TextFormat. -2.25 uses NegativeFormat on the absolute value, rounding 2.25
            // to 2.3. Exactly 0 shows the Zero text.
            display.Bind(1.5f);
            Assert.Equal("1.50", display.Text.text);
            display.Bind(-2.25);
            Assert.Equal("minus 2.3", display.Text.text);
            display.Bind(0);
            Assert.Equal("none", display.Text.text);
            // Infinity prints as the bare symbol, not wrapped in TextFormat.
            display.Bind(float.PositiveInfinity);
            Assert.Equal("∞", display.Text.text);
            // Integer mode drops the fraction first, so 3.9 shows as 3.00.
            display.Integer = true;
            display.Bind(3.9f);
            Assert.Equal("3.00", display.Text.text);
        }

        [Fact]
        public void NumericPositionAndRotation_LerpUnclampedOnTheAxis()
        {
            Host.Reset();
            var go = Scene();
            var target = new GameObject("t").transform;
            target.localPosition = new Vector3(1, 2, 3);
            var position = go.AddComponent<WorldNumericPosition>();
            position.Target = target;
            // Axis 1 is y. A value of 1.5 maps to 10 + 1.5 × (20 - 10) = 25 with x and z kept,
            // which shows the lerp is unclamped.
            position.Axis = 1;
            position.ZeroPoint = 10;
            position.OnePoint = 20;
            // Axis 2 is z from 0 to 90 degrees. A value of -1 gives -90, which Unity reports back
            // as 270.
            var rotation = go.AddComponent<WorldNumericRotation>().Set("Target", target).Set("Axis", 2).Set("ZeroPoint", 0f).Set("OnePoint", 90f);
            go.SetActive(true);

            position.Bind(1.5f);
            Assert.Equal(new Vector3(1, 25, 3), target.localPosition);
            rotation.Bind(-1f);
            Assert.Equal(270f, target.localEulerAngles.z, 3);
        }

        [Fact]
        public void NumericSwitchAndThreshold_ActivateObjectsWhoseComparisonHolds()
        {
            Host.Reset();
            var go = Scene();
            var low = new GameObject("low");
            var high = new GameObject("high");
            var exact = new GameObject("exact");
            var numericSwitch = go.AddComponent<WorldNumericSwitch>();
            // Each state's object is active exactly when its own comparison holds, so several can
            // be active at once.
            numericSwitch.States = new[]
            {
                new WorldNumericSwitch.State { Comparison = ComparisonType.LessOrEqual, Threshold = 5, Object = low },
                new WorldNumericSwitch.State { Comparison = ComparisonType.Greater, Threshold = 5, Object = high },
                new WorldNumericSwitch.State { Comparison = ComparisonType.Equal, Threshold = 5, Object = exact },
            };
            var on = new GameObject("on");
            var off = new GameObject("off");
            var threshold = go.AddComponent<WorldNumericThreshold>();
            threshold.EnableObjects = new[] { on };
            threshold.DisableObjects = new[] { off };
            threshold.Comparison = ComparisonType.GreaterOrEqual;
            threshold.Threshold = 5;
            go.SetActive(true);

            // At 5, LessOrEqual and Equal hold and Greater fails. GreaterOrEqual 5 also holds, so
            // on is active and off is not.
            numericSwitch.Bind(5);
            threshold.Bind(5);
            Assert.Equal((true, false, true), (low.activeSelf, high.activeSelf, exact.activeSelf));
            Assert.Equal((true, false), (on.activeSelf, off.activeSelf));
            // At 7 only Greater holds. At 4.5 the threshold fails and the on and off objects swap.
            numericSwitch.Bind(7);
            threshold.Bind(4.5f);
            Assert.Equal((false, true, false), (low.activeSelf, high.activeSelf, exact.activeSelf));
            Assert.Equal((false, true), (on.activeSelf, off.activeSelf));
        }

        [Fact]
        public void UvShift_PlayModeOffsetsMaterialTextures_EditModeWritesPropertyBlock()
        {
            Host.Reset();
            var go = Scene();
            var renderer = go.AddComponent<SpriteRenderer>();
            var shared = renderer.sharedMaterial = new Material((Shader) null);
            // Both texture names get the offset on uv axis 1, mapped from 1 at value 0 to 3 at
            // value 1.
            var shift = go.AddComponent<WorldNumericUvShift>().Set("m_renderer", renderer).Set("m_textureNames", new[] { "_MainTex", "_Detail" })
                .Set("m_uvAxis", 1).Set("m_zeroPoint", 1f).Set("m_onePoint", 3f);
            go.SetActive(true);

            // In play mode, 0.5 gives 1 + 0.5 × 2 = 2 on the material instance, while the shared
            // material's offset stays zero.
            shift.Bind(0.5f);
            Assert.Equal(new Vector2(0, 2), renderer.material.GetTextureOffset(Shader.PropertyToID("_Detail")));
            Assert.Equal(Vector2.zero, shared.GetTextureOffset(Shader.PropertyToID("_MainTex")));

            // With isPlaying false the value goes to the property block instead. A value of 1
            // gives offset 3, read back as _MainTex_ST (1, 1, 0, 3), scale then offset.
            Application.isPlaying = false;
            shift.Bind(1f);
            Application.isPlaying = true;
            var block = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(block, 0);
            Assert.Equal(new Vector4(1, 1, 0, 3), block.GetVector("_MainTex_ST"));
        }

        [Fact]
        public void ProgressBarAndDial_ScaleAndRotateByProgress_TextOrEmptyFullTexts()
        {
            UiDisplayTests.Start();
            var go = Scene();
            var bar = go.AddComponent<WorldProgressBar>();
            // The bar uses its default 0 to 1 range. The dial turns about y between MinAngle 10
            // and MaxAngle 50.
            bar.Bar = new GameObject("bar");
            bar.Text = new GameObject("bt").AddComponent<TextMeshPro>();
            bar.EmptyText = UiDisplayTests.Text("empty", "Empty");
            var dial = go.AddComponent<WorldProgressDial>();
            dial.Dial = new GameObject("dial");
            dial.Text = new GameObject("dt").AddComponent<TextMeshPro>();
            dial.MinAngle = 10;
            dial.MaxAngle = 50;
            dial.FullText = "Full";
            go.SetActive(true);

            // 0.25 scales the bar to 0.25 on z and turns the dial to 10 + 0.25 × 40 = 20 degrees.
            // Both texts read 25 %.
            bar.Bind(0.25f);
            dial.Bind(0.25f);
            Assert.Equal(0.25f, bar.Bar.transform.localScale.z);
            Assert.Equal("25 %", bar.Text.text);
            Assert.Equal(20f, dial.Dial.transform.localEulerAngles.y, 3);
            Assert.Equal("25 %", dial.Text.text);

            // NaN on the bar shows EmptyText. 2 on the dial, past full, shows FullText.
            bar.Bind(float.NaN);
            dial.Bind(2f);
            Assert.Equal("Empty", bar.Text.text);
            Assert.Equal("Full", dial.Text.text);
        }

        [Fact]
        public void SpriteAndStringDisplays_ShowValueOrNullSprite()
        {
            Host.Reset();
            var go = Scene();
            var spriteRenderer = go.AddComponent<SpriteRenderer>();
            var sprites = go.AddComponent<WorldSpriteDisplay>();
            sprites.NullSprite = Ui.Sprite(1, 1);
            sprites.NullSpriteDisplay = new GameObject("none");
            var strings = go.AddComponent<WorldStringDisplay>();
            strings.Text = go.AddComponent<TextMeshPro>();
            strings.TextFormat = "({0})";
            go.SetActive(true);

            // Before any Bind, the sprite display shows NullSprite and its NullSpriteDisplay
            // object is active.
            Assert.Same(sprites.NullSprite, spriteRenderer.sprite);
            Assert.True(sprites.NullSpriteDisplay.activeSelf);
            var sprite = Ui.Sprite(1, 1);
            // A real sprite replaces NullSprite and hides the NullSpriteDisplay object.
            sprites.Bind(sprite);
            Assert.Same(sprite, spriteRenderer.sprite);
            Assert.False(sprites.NullSpriteDisplay.activeSelf);

            strings.Bind("hi");
            Assert.Equal("(hi)", strings.Text.text);
        }
    }
}
