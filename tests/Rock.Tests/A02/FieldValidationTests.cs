/*
 * Checks the field-validation attributes from Rock.Unity on small MonoBehaviour fixtures declared
 * inside the class. Each test builds a GameObject, sets or leaves a field, runs
 * ValidatorRunner.Validate on the named member, and inspects the error strings, HasErrors or
 * IsFixAvailable. Fix tests validate again with applyFix, which lets the attribute write the
 * corrected value back through the runner's field writer; the test then reads the field.
 * NotNullAttribute.IsNull is also called directly with plain values, Unity objects, arrays and
 * nullable wrappers.
 */
using System.Collections.Generic;
using Rock.Unity;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Rock.Tests
{
    public class FieldValidationTests
    {
        /// <summary>
        /// Mode.None is the zero value. IsNull_PlainValues expects it to count as empty, while
        /// Mode.Fast does not.
        /// </summary>
        public enum Mode
        {
            None,
            Fast,
        }

        /// <summary>
        /// Marker interface for the RefType tests. Lever implements it and Part does not, which
        /// gives the accepted and the rejected case.
        /// </summary>
        public interface ISwitch
        {
        }

        public class Part : MonoBehaviour
        {
        }

        public class Lever : MonoBehaviour, ISwitch
        {
        }

        /// <summary>
        /// The tests leave these fields at their defaults: Prefab null, Mode None, and Icon and
        /// Version null strings.
        /// </summary>
        public class Spawner : MonoBehaviour
        {
            [NotNull] public GameObject Prefab;
            [EnumFlag] public Mode Mode;
            [TextMeshProSprite] public string Icon;
            [Version] public string Version;
        }

        /// <summary>
        /// Carrier is a component, so Optional can look for a matching Part on its own GameObject.
        /// PlainCarrier puts the same field on a plain class to trigger the usage error.
        /// </summary>
        public class Carrier : MonoBehaviour
        {
            [Optional] public Part Part;
        }

        public class PlainCarrier
        {
            [Optional] public Part Part;
        }

        /// <summary>
        /// Target and Typed use the default attribute, and Targets passes true. Typed is declared
        /// as GameObject to reach the field-type check.
        /// </summary>
        public class Toggler : MonoBehaviour
        {
            [SetActiveSupported] public Object Target;
            [SetActiveSupported(true)] public Object[] Targets;
            [SetActiveSupported] public GameObject Typed;
        }

        /// <summary>
        /// Switch and Switches differ in the extra true argument and in field shape (one Object
        /// versus a List&lt;Object&gt;). Any and ComponentOnly differ only in the ComponentSelect
        /// flag.
        /// </summary>
        public class Panel : MonoBehaviour
        {
            [RefType(typeof(ISwitch))] public Object Switch;
            [RefType(typeof(ISwitch), true)] public List<Object> Switches;
            [ComponentSelect] public Object Any;
            [ComponentSelect(false)] public Object ComponentOnly;
        }

        /// <summary>
        /// Albedo and Icon cover the two accepted field types. Other is an Object field used for
        /// the usage error.
        /// </summary>
        public class Decal : MonoBehaviour
        {
            [ValidateWorldTexture] public Texture Albedo;
            [ValidateWorldTexture] public Sprite Icon;
            [ValidateWorldTexture] public Object Other;
        }

        /// <summary>
        /// Minimal INullable whose IsNull the test sets directly. It defaults to false, meaning not
        /// null.
        /// </summary>
        private class NullableValue : INullable
        {
            public bool IsNull { get; set; }
        }

        /// <summary>
        /// xUnit creates a new instance for each test, so Host.Reset runs before every test method.
        /// </summary>
        public FieldValidationTests()
        {
            Host.Reset();
        }

        [Fact]
        public void NotNullField_IsEmptyUntilAssignedAndAgainWhenDestroyed()
        {
            var spawner = new GameObject("spawner").AddComponent<Spawner>();
            // In this setup nothing is appended after the colon of the message.
            Assert.Equal(new[] { "Field cannot be empty: " }, ValidatorRunner.Validate(spawner, "Prefab").Errors.ToArray());

            spawner.Prefab = new GameObject("prefab");
            Assert.False(ValidatorRunner.Validate(spawner, "Prefab").HasErrors);

            // DestroyImmediate leaves the C# reference in the field, but a destroyed Unity object
            // still counts as empty, so the error returns.
            Object.DestroyImmediate(spawner.Prefab);
            Assert.True(ValidatorRunner.Validate(spawner, "Prefab").HasErrors);
        }

        [Theory]
        [InlineData("Mode", false)]
        [InlineData("Icon", false)]
        [InlineData("Version", true)]
        public void NotNullSubclasses_ReportEmptyOnlyWhenNotNullable(string field, bool expectError)
        {
            // Every field is at its default: Mode.None and two null strings. Only Version is
            // expected to report an error, so Mode and Icon accept their empty values.
            var spawner = new GameObject("spawner").AddComponent<Spawner>();
            Assert.Equal(expectError, ValidatorRunner.Validate(spawner, field).HasErrors);
        }

        [Theory]
        [InlineData(null, true)]
        [InlineData("", true)]
        [InlineData("text", false)]
        [InlineData(Mode.None, true)]
        [InlineData(Mode.Fast, false)]
        [InlineData(0, false)]
        public void IsNull_PlainValues(object value, bool expected)
        {
            // Null, the empty string and the zero enum value count as null, but a boxed int 0 does
            // not.
            Assert.Equal(expected, NotNullAttribute.IsNull(value));
        }

        [Fact]
        public void IsNull_UnityObjectsArraysNullablesAndLazyReferences()
        {
            var live = new GameObject("live");
            var dead = new GameObject("dead");
            // The reference is built before the destroy, so it points at an object that is
            // destroyed on the next line.
            var deadReference = new LazyLoadReference<GameObject>(dead);
            Object.DestroyImmediate(dead);

            Assert.False(NotNullAttribute.IsNull(live));
            Assert.True(NotNullAttribute.IsNull(dead));
            // An array counts as null when any element is destroyed, not only when the array
            // itself is missing.
            Assert.False(NotNullAttribute.IsNull(new Object[] { live }));
            Assert.True(NotNullAttribute.IsNull(new Object[] { live, dead }));
            Assert.True(NotNullAttribute.IsNull(new NullableValue { IsNull = true }));
            Assert.False(NotNullAttribute.IsNull(new NullableValue()));
            // A default LazyLoadReference with no target counts as null, just like one whose
            // target was destroyed.
            Assert.True(NotNullAttribute.IsNull(default(LazyLoadReference<GameObject>)));
            Assert.True(NotNullAttribute.IsNull(deadReference));
            Assert.False(NotNullAttribute.IsNull(new LazyLoadReference<GameObject>(live)));
        }

        [Fact]
        public void OptionalComponent_ReportsUnassignedComponentAndFixAssignsIt()
        {
            var go = new GameObject("car");
            var carrier = go.AddComponent<Carrier>();
            var part = go.AddComponent<Part>();

            // Part sits on the same GameObject as Carrier but the field is unassigned, so the
            // error offers a fix.
            var errors = ValidatorRunner.Validate(carrier, "Part");
            Assert.Equal(new[] { "Component Part exists, but it's not assigned" }, errors.Errors.ToArray());
            Assert.True(errors.IsFixAvailable);

            // The fix run writes the found component into the field and reports no errors. The
            // plain run afterwards confirms that the value stayed.
            Assert.False(ValidatorRunner.Validate(carrier, "Part", applyFix: true).HasErrors);
            Assert.Same(part, carrier.Part);
            Assert.False(ValidatorRunner.Validate(carrier, "Part").HasErrors);
        }

        [Fact]
        public void OptionalComponent_ForeignValueAndNonComponentOwner()
        {
            var carrier = new GameObject("car").AddComponent<Carrier>();
            // With no Part on this GameObject, an empty Optional field raises no error.
            Assert.False(ValidatorRunner.Validate(carrier, "Part").HasErrors);

            // This Part comes from another GameObject, so it counts as foreign.
            carrier.Part = new GameObject("other").AddComponent<Part>();
            Assert.Equal(new[] { "Component Part does not exist on the GameObject, but something else is assigned" },
                ValidatorRunner.Validate(carrier, "Part").Errors.ToArray());

            // Here the fix clears the field to null instead of assigning a component.
            Assert.False(ValidatorRunner.Validate(carrier, "Part", applyFix: true).HasErrors);
            Assert.Null(carrier.Part);

            // PlainCarrier is not a Component, so the attribute reports its own misuse.
            Assert.Equal(new[] { "OptionalAttribute is valid only on fields of Component / MonoBehaviour" },
                ValidatorRunner.Validate(new PlainCarrier(), "Part").Errors.ToArray());
        }

        [Fact]
        public void SetActiveSupported_AcceptsOnlyObjectsThatCanBeSetActive()
        {
            var go = new GameObject("toggler");
            var toggler = go.AddComponent<Toggler>();

            // A Transform is a component but cannot be set active, so it is rejected. The Toggler
            // itself (a Behaviour) and the GameObject pass below.
            toggler.Target = go.transform;
            Assert.Equal(new[] { "Expecting " + SetActiveSupportedAttribute.ObjectTypes + ": " }, ValidatorRunner.Validate(toggler, "Target").Errors.ToArray());
            Assert.StartsWith("GameObject, Behaviour", SetActiveSupportedAttribute.ObjectTypes);

            toggler.Target = toggler;
            Assert.False(ValidatorRunner.Validate(toggler, "Target").HasErrors);
            toggler.Target = go;
            Assert.False(ValidatorRunner.Validate(toggler, "Target").HasErrors);
        }

        [Fact]
        public void SetActiveSupported_NullsArraysAndFieldType()
        {
            var go = new GameObject("toggler");
            var toggler = go.AddComponent<Toggler>();
            // The default attribute requires a value, so an unassigned Target reports empty.
            Assert.Equal(new[] { "Field cannot be empty: " }, ValidatorRunner.Validate(toggler, "Target").Errors.ToArray());

            // Of the four entries, the null adds no error and the GameObject passes. The two
            // Transform entries account for the count of 2.
            toggler.Targets = new Object[] { null, go.transform, go, go.transform };
            Assert.Equal(2, ValidatorRunner.Validate(toggler, "Targets").Errors.Count);

            // Typed is still null, so this error comes from its declared type GameObject rather
            // than from a value.
            Assert.Equal(new[] { "SetActiveSupportedAttribute is valid only on fields of type 'Object' or 'Object[]'" },
                ValidatorRunner.Validate(toggler, "Typed").Errors.ToArray());
        }

        [Fact]
        public void RefType_RequiresValueOfType()
        {
            var panel = new GameObject("panel").AddComponent<Panel>();
            // An unassigned Switch reports the same empty-field message that NotNull uses.
            Assert.Equal(new[] { "Field cannot be empty: " }, ValidatorRunner.Validate(panel, "Switch").Errors.ToArray());

            panel.Switch = panel.gameObject.AddComponent<Lever>();
            Assert.False(ValidatorRunner.Validate(panel, "Switch").HasErrors);

            // Part does not implement ISwitch. The message gives the actual type's short name, and
            // the expected type as typeof(ISwitch) formats it.
            panel.Switch = panel.gameObject.AddComponent<Part>();
            Assert.Equal(new[] { $"RefType member has unexpected type 'Part', expected type '{typeof(ISwitch)}': " },
                ValidatorRunner.Validate(panel, "Switch").Errors.ToArray());
        }

        [Fact]
        public void RefType_ListItemsAndComponentSelect()
        {
            var panel = new GameObject("panel").AddComponent<Panel>();
            var lever = panel.gameObject.AddComponent<Lever>();
            // The null entry passes in the list form. Only the Panel added next, which is not an
            // ISwitch, raises an error.
            panel.Switches = new List<Object> { lever, null };
            Assert.False(ValidatorRunner.Validate(panel, "Switches").HasErrors);
            panel.Switches.Add(panel);
            Assert.True(ValidatorRunner.Validate(panel, "Switches").HasErrors);

            // Any is still null here and reports nothing.
            Assert.False(ValidatorRunner.Validate(panel, "Any").HasErrors);
            panel.Any = panel.gameObject;
            // ComponentSelect(false) rejects a GameObject that the default form accepts.
            panel.ComponentOnly = panel.gameObject;
            Assert.False(ValidatorRunner.Validate(panel, "Any").HasErrors);
            Assert.True(ValidatorRunner.Validate(panel, "ComponentOnly").HasErrors);
        }

        [Theory]
        [InlineData(typeof(ISwitch), true, true)]
        [InlineData(typeof(Lever), true, true)]
        [InlineData(typeof(Object), true, true)]
        [InlineData(typeof(ScriptableObject), true, false)]
        [InlineData(typeof(ISwitch), false, false)]
        public void RefType_ShowComponentSelectComesFromType(System.Type type, bool componentSelect, bool expected)
        {
            // In these rows ShowComponentSelect is true only when componentSelect is set and the
            // type is an interface, a component type or Object itself. ScriptableObject, which
            // cannot sit on a GameObject, gives false.
            Assert.Equal(expected, new RefTypeAttribute(type, false, componentSelect).ShowComponentSelect);
        }

        [Fact]
        public void WorldTexture_RequiresAnisoLevel4()
        {
            var decal = new GameObject("decal").AddComponent<Decal>();
            // A fresh texture does not have anisoLevel 4, so its name 'wall' appears in the
            // message. The part after "path:" is empty here.
            var texture = new Texture2D(1, 1, TextureFormat.RGBA32, false) { name = "wall" };
            decal.Albedo = texture;
            Assert.Equal(new[] { "World texture 'wall' should have anisoLevel 4, path: " }, ValidatorRunner.Validate(decal, "Albedo").Errors.ToArray());

            texture.anisoLevel = 4;
            Assert.False(ValidatorRunner.Validate(decal, "Albedo").HasErrors);
        }

        [Fact]
        public void WorldTexture_SpritesNullAndOtherObjects()
        {
            var decal = new GameObject("decal").AddComponent<Decal>();
            Assert.False(ValidatorRunner.Validate(decal, "Icon").HasErrors);

            // The sprite wraps a new Texture2D with the default anisoLevel, so it fails the same
            // rule.
            decal.Icon = Sprite.Create(new Texture2D(1, 1, TextureFormat.RGBA32, false), new Rect(0, 0, 1, 1), Vector2.zero);
            Assert.True(ValidatorRunner.Validate(decal, "Icon").HasErrors);

            // A GameObject in this Object-typed field produces the usage error rather than a
            // texture check.
            decal.Other = decal.gameObject;
            Assert.Equal(new[] { "ValidateWorldTextureAttribute attribute can be used only on Sprite or Texture fields" },
                ValidatorRunner.Validate(decal, "Other").Errors.ToArray());
        }
    }
}
