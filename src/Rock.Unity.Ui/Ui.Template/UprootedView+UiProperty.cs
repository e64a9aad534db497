// Indicates whether you can get, set, or both get and set a property
public enum UiPropertyFlags
{
    None = 0,
    Readable = 1,
    Writeable = 2,
    ReadableWritable = Readable | Writeable
}
