/*
 * Packs a Color into a single int through Color32, so it fits the int slot of PropertyStorage and
 * travels as one Int32. Colors pass through 8-bit channels on the way in, so channels outside 0..1
 * are clamped and precision drops to steps of 1/255. Explicit IPropertyConverter members convert
 * to bool and to and from HTML hex strings.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>Property handler for color values.</summary>
public class PropertyHandlerColor : PropertyHandler<Color>, IPropertyConverter<bool>, IPropertyConverter<string>
{
    public override PropertyStorageType StorageType => PropertyStorageType.Int;

    /// <summary>Converts int to color. Uses unsafe union hack to reduce number of memory copies.</summary>
    /// <param name="value">Value as compact encoded int.</param>
    /// <returns>A color.</returns>
    public static Color ToColor(int value)
    {
        // Writing Value and reading Color reinterpret the same four bytes; the Color32 then
        // converts implicitly back to Color.
        var union = new ColorUnion() {Value = value};
        return union.Color;
    }

    /// <summary>Converts color to int. Uses unsafe union hack to reduce number of memory copies.</summary>
    /// <param name="color">Original color value.</param>
    /// <returns>A encoded value.</returns>
    public static int ToInt(Color color)
    {
        // The Color converts to Color32 on assignment, so channels are clamped and rounded; for
        // example, r = 0.5 becomes byte 128.
        var union = new ColorUnion() {Color = color};
        return union.Value;
    }

    public override void Serialize(NetworkWriter writer, in PropertyStorage storage)
    {
        writer.WriteInt32(storage.IntValue);
    }

    public override void Deserialize(NetworkReader reader, out PropertyStorage storage)
    {
        storage = new PropertyStorage(reader.ReadInt32());
    }

    public override Color GetValue(in PropertyStorage storage)
    {
        return ToColor(storage.IntValue);
    }

    public override void SetValue(Color value, out PropertyStorage storage)
    {
        storage = new PropertyStorage(ToInt(value));
    }

    public override void Format(in PropertyStorage storage, string formatString, StringBuilder output)
    {
        output.ConcatFormat(formatString, GetValue(storage).ToString());
    }

    public override bool Equals(in PropertyStorage a, in PropertyStorage b)
    {
        return this.GetValue(a) == this.GetValue(b);
    }

    bool IPropertyConverter<bool>.GetValue(in PropertyStorage storage)
    {
        // Only opaque black (0,0,0,1) reads as false; transparent black with alpha 0 reads as
        // true.
        return GetValue(storage) != Color.black;
    }

    void IPropertyConverter<bool>.SetValue(bool value, out PropertyStorage storage)
    {
        this.SetValue(value ? Color.white : Color.black, out storage);
    }
    string IPropertyConverter<string>.GetValue(in PropertyStorage storage)
    {
        return ColorUtility.ToHtmlStringRGBA(GetValue(storage));
    }
    void IPropertyConverter<string>.SetValue(string value, out PropertyStorage storage)
    {
        // Accepts text with or without a leading '#'. For example, "FF0000FF" fails the first
        // parse and succeeds as "#FF0000FF". Text that fails both parses becomes black.
        if (!ColorUtility.TryParseHtmlString(value, out var color) && !ColorUtility.TryParseHtmlString("#" + value, out color))
        {
            color = Color.black;
        }

        this.SetValue(color, out storage);
    }

    /// <summary>
    /// Explicit layout places both fields at offset 0, so the four Color32 bytes and the int share
    /// storage; byte order inside the int follows the machine's endianness.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    private struct ColorUnion
    {
        [System.Runtime.InteropServices.FieldOffset(0)]
        public Color32 Color;

        [System.Runtime.InteropServices.FieldOffset(0)]
        public int Value;
    }
}
