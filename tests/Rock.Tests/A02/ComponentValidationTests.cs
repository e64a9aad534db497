/*
 * Tests the component validation attributes through ValidatorRunner. ValidateComponent on a class
 * reports missing sibling components and can add them. ValidateChildComponents and
 * ValidateComponents on fields check that an array or single reference matches the components
 * found on the object or its hierarchy, and can rewrite the field. Each result carries Errors,
 * HasErrors and IsFixAvailable, and passing applyFix makes the validator repair instead of report.
 * The constructor resets the Host world before each test. BuildLamps creates the shared hierarchy
 * of an own Lamp, a child Lamp and an inactive grandchild Lamp.
 */
using System;
using Rock.Unity;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class ComponentValidationTests
    {
        public class Body : MonoBehaviour
        {
        }

        public class Wheel : MonoBehaviour
        {
        }

        /// <summary>
        /// Requires both Body and Wheel on the same GameObject.
        /// </summary>
        [ValidateComponent(typeof(Body), typeof(Wheel))]
        public class Vehicle : MonoBehaviour
        {
        }

        /// <summary>
        /// ShowFix false turns off the fix, so the missing Wheel can only be reported.
        /// </summary>
        [ValidateComponent(typeof(Wheel), ShowFix = false)]
        public class Trailer : MonoBehaviour
        {
        }

        /// <summary>
        /// Blueprint is not a Component, so the attribute itself produces an error.
        /// </summary>
        [ValidateComponent(typeof(Wheel))]
        public class Blueprint
        {
        }

        public class Lamp : MonoBehaviour
        {
        }

        public class LampGroup : MonoBehaviour
        {
            /// <summary>
            /// Lamps is checked against the whole hierarchy. OwnLamps and Main are checked against
            /// the owning object only.
            /// </summary>
            [ValidateChildComponents] public Lamp[] Lamps;
            [ValidateComponents] public Lamp[] OwnLamps;
            [ValidateComponents] public Lamp Main;
        }

        public class LampList
        {
            [ValidateComponents] public Lamp[] Lamps;
        }

        public ComponentValidationTests()
        {
            Host.Reset();
        }

        [Fact]
        public void RequiredComponents_ReportMissingAndFixAddsThem()
        {
            var go = new GameObject("car");
            var vehicle = go.AddComponent<Vehicle>();
            go.AddComponent<Body>();

            // Body is present, so only the Wheel requirement fails.
            var errors = ValidatorRunner.ValidateClass(vehicle);
            Assert.Equal(new[] { "Required component Wheel is missing" }, errors.Errors.ToArray());
            Assert.True(errors.IsFixAvailable);

            // With applyFix the result has no errors and Wheel has been added, so a later plain
            // validation also passes.
            Assert.False(ValidatorRunner.ValidateClass(vehicle, applyFix: true).HasErrors);
            Assert.NotNull(go.GetComponent<Wheel>());
            Assert.False(ValidatorRunner.ValidateClass(vehicle).HasErrors);
        }

        [Fact]
        public void RequiredComponents_NoFixWhenHiddenAndNonComponentValue()
        {
            var trailer = new GameObject("trailer").AddComponent<Trailer>();
            // With ShowFix false, applyFix adds nothing and the error stays.
            var errors = ValidatorRunner.ValidateClass(trailer, applyFix: true);
            Assert.True(errors.HasErrors);
            Assert.False(errors.IsFixAvailable);
            Assert.Null(trailer.GetComponent<Wheel>());

            Assert.Equal(new[] { "ValidateComponentAttribute is valid only on types which inherit Component / MonoBehaviour" },
                ValidatorRunner.ValidateClass(new Blueprint()).Errors.ToArray());
        }

        private static (LampGroup group, Lamp own, Lamp child, Lamp inactive) BuildLamps()
        {
            var root = new GameObject("lamps");
            var group = root.AddComponent<LampGroup>();
            var own = root.AddComponent<Lamp>();
            var child = new GameObject("child");
            child.transform.SetParent(root.transform);
            var grandChild = new GameObject("grandchild");
            grandChild.transform.SetParent(child.transform);
            grandChild.SetActive(false);
            // The grandchild is deactivated before its Lamp is added. Inactive components are
            // still expected in the fixed list.
            return (group, own, child.AddComponent<Lamp>(), grandChild.AddComponent<Lamp>());
        }

        [Fact]
        public void ChildComponentList_MustMatchHierarchyAndFixWritesIt()
        {
            var (group, own, child, inactive) = BuildLamps();

            var errors = ValidatorRunner.Validate(group, "Lamps");
            Assert.Equal(new[] { "Lamps must contain all Lamp components from GameObject and it's children (ordered, no extra elements)" }, errors.Errors.ToArray());
            Assert.True(errors.IsFixAvailable);

            // The fix writes the Lamps in hierarchy order (own, child, then the inactive
            // grandchild).
            Assert.False(ValidatorRunner.Validate(group, "Lamps", applyFix: true).HasErrors);
            Assert.Equal(new[] { own, child, inactive }, group.Lamps);
            Assert.False(ValidatorRunner.Validate(group, "Lamps").HasErrors);

            // The same elements in another order are still an error, because order is part of the
            // rule.
            group.Lamps = new[] { child, own, inactive };
            Assert.True(ValidatorRunner.Validate(group, "Lamps").HasErrors);
        }

        [Fact]
        public void ComponentListOnOwnObject_SingleReferenceAndNonComponentContext()
        {
            var (group, own, _, _) = BuildLamps();

            // The fix fills OwnLamps with only the Lamp on the group's own object. Child Lamps are
            // left out.
            ValidatorRunner.Validate(group, "OwnLamps", applyFix: true);
            Assert.Equal(new[] { own }, group.OwnLamps);

            // A single-reference field is fixed to that object's Lamp.
            ValidatorRunner.Validate(group, "Main", applyFix: true);
            Assert.Same(own, group.Main);
            Assert.False(ValidatorRunner.Validate(group, "Main").HasErrors);
            // A second Lamp on the same object makes Main invalid, because it must be the first
            // and only one.
            group.gameObject.AddComponent<Lamp>();
            Assert.Equal(new[] { "Main must contain first and only Lamp component from GameObject" }, ValidatorRunner.Validate(group, "Main").Errors.ToArray());

            Assert.Equal(new[] { "ValidateComponentsAttribute can be used only in context of Component" },
                ValidatorRunner.Validate(new LampList(), "Lamps").Errors.ToArray());
        }

        [Fact]
        public void StaticComponentList_FiltersAndFixesThroughCurrentContext()
        {
            var (group, own, child, inactive) = BuildLamps();
            // The filter keeps only Lamps that are not on the owner's own GameObject.
            Func<LampGroup, Component, bool> notOwn = (owner, lamp) => lamp.gameObject != owner.gameObject;
            var lamps = new Lamp[0];

            // Outside a SetContext scope, the static overload is expected to throw
            // NullReferenceException.
            Assert.Throws<NullReferenceException>(() => ValidateComponentsAttribute.Validate(group, ref lamps, true, notOwn));

            // With ApplyFix false, the context makes Validate report the custom message and offer
            // a fix without changing the array.
            using (ValidationAttributeContext.SetContext(new ValidationAttributeContext(new ValidatorBaseContext(), group, default, null)))
            {
                var errors = ValidateComponentsAttribute.Validate(group, ref lamps, true, notOwn, "Lamps out of date");
                Assert.Equal(new[] { "Lamps out of date" }, errors.Errors.ToArray());
                Assert.True(errors.IsFixAvailable);
            }

            using (ValidationAttributeContext.SetContext(new ValidationAttributeContext(new ValidatorBaseContext { ApplyFix = true }, group, default, null)))
            {
                // With ApplyFix true, the fix rewrites the array through ref and leaves no error.
                Assert.False(ValidateComponentsAttribute.Validate(group, ref lamps, true, notOwn).HasErrors);
            }
            // The own Lamp is excluded by the filter, and the inactive grandchild Lamp is kept.
            Assert.Equal(new[] { child, inactive }, lamps);
        }
    }
}
