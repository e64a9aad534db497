/*
 * Stores a float directly in the float slot of PropertyStorage and sends it over the network as a
 * single. Explicit IPropertyConverter members convert to int by truncation, to bool by a nonzero
 * test, and to and from strings, where unparsable text becomes 0.
 */
using System.Text;
using Unity.Mathematics;
using UnityEngine.Networking;

/// <summary>Property handler for float values.</summary>
public class PropertyHandlerFloat : PropertyHandler<float>, IPropertyConverter<int>, IPropertyConverter<bool>, IPropertyConverter<string>
{
    public override PropertyStorageType StorageType => PropertyStorageType.Float;
    
    public override void Serialize(NetworkWriter writer, in PropertyStorage storage)
    {
        writer.WriteFloat(storage.FloatValue);
    }

    public override void Deserialize(NetworkReader reader, out PropertyStorage storage)
    {
        storage = new PropertyStorage(reader.ReadSingle());
    }

    public override float GetValue(in PropertyStorage storage)
    {
        return storage.FloatValue;
    }

    public override void SetValue(float value, out PropertyStorage storage)
    {
        storage = new PropertyStorage(value);
    }

    public override bool Equals(in PropertyStorage a, in PropertyStorage b)
    {
        return this.GetValue(a) == this.GetValue(b);
    }

    public override void Format(in PropertyStorage storage, string formatString, StringBuilder output)
    {
        // Goes through NumericValue, the same formatting path the int handler uses.
        output.ConcatFormat(formatString, (NumericValue)GetValue(storage));
    }

    int IPropertyConverter<int>.GetValue(in PropertyStorage storage)
    {
        // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2. NaN or values outside
        // int range give an unspecified int.
        return (int)this.GetValue(storage);
    }
    void IPropertyConverter<int>.SetValue(int value, out PropertyStorage storage)
    {
        // Ints beyond 2^24 in magnitude lose precision as a float; for example, 16777217 is stored
        // as 16777216.
        this.SetValue(value, out storage);
    }
    bool IPropertyConverter<bool>.GetValue(in PropertyStorage storage)
    {
        // NaN compares unequal to 0, so it reads as true.
        return GetValue(storage) != 0;
    }
    void IPropertyConverter<bool>.SetValue(bool value, out PropertyStorage storage)
    {
        this.SetValue(value ? 1 : 0, out storage);
    }

    string IPropertyConverter<string>.GetValue(in PropertyStorage storage)
    {
        return this.GetValue(storage).ToString();
    }
    void IPropertyConverter<string>.SetValue(string value, out PropertyStorage storage)
    {
        // float.TryParse uses the current culture, so the decimal separator depends on the locale;
        // text that fails to parse stores 0.
        this.SetValue(float.TryParse(value, out var result) ? result : 0, out storage);
    }
}
