/*
 * Scales a bar object's Z axis by a bound number mapped into the range from EmptyValue to
 * FullValue. When enabled, it finds the UiData on this object or a parent, takes the binding whose
 * exposed name equals Value.PropertyName, and binds Value to that property of the source by
 * reflection; Update then rescales every frame.
 */
using System.Linq;
using Rock;
using UnityEngine;
using static UnityEngine.UnityObjectExtensions;

[ExecuteInEditMode]
public class TestProgressBar : MonoBehaviour {
    public GameObject Bar;
    public UiBindingNumber Value;
    [Tooltip("Minimum progress value, this value represents empty progress bar")]
    public float EmptyValue;
    [Tooltip("Maximum progress value, this value represents full progress bar")]
    public float FullValue = 1;
    
    /// <summary>
    /// InverseLerp clamps to 0..1: with EmptyValue 0 and FullValue 10, a value of 5 gives 0.5 and a
    /// value of 15 gives 1.
    /// </summary>
    public float NormalizedValue => Mathf.InverseLerp(EmptyValue, FullValue, Value.Value.AsFloat);

    void OnEnable() {
        var uiData = GetComponentInParent<UiData>();
        if (uiData != null) {
            var binding = uiData.Bindings.FirstOrDefault(s => s.ExposedName == Value.PropertyName);
            // Binding is a struct, so FirstOrDefault yields a default with a null MemberName when
            // no exposed name matches; that is why the member name is tested instead of the
            // binding.
            if (binding.MemberName != null) {
                var target = new PropertyBindingTarget(uiData.Source.GetType().GetInstanceProperty(binding.MemberName));
                Value.Bind(uiData.Source, target);
            }
        }
    }
    
    void Update() {
        Bar.transform.SetScaleZ(NormalizedValue);
    }
}
