/// <summary>
/// An int whose default value is -1: it stores the value plus one,
/// so new arrays and cleared fields read as "none".
/// </summary>
public struct IntDefaultMinusOne
{
    private int m_valuePlusOne;

    public static implicit operator IntDefaultMinusOne(int value) => new IntDefaultMinusOne { m_valuePlusOne = value + 1 };

    public static implicit operator int(IntDefaultMinusOne value) => value.m_valuePlusOne - 1;
}
