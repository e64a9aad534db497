/// <summary>Optional number format of the ConcatFormat overloads; every caller passes null, so it has no members.</summary>
public struct SimpleNumberFormat
{
}
