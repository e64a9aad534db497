public enum ValidationInspectorMode
{
    None = 0x00,
    Editor = 0x01,
    Always = 0x02
}
