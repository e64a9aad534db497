using System;

public struct ObjectTreeInfo
{
    public Type Type;
    public int Offset; // Number of preceeding objects of the same type
    public int Count; // Number of objects of the same type and child types

    public override string ToString()
    {
        return $"{Offset}-{Offset+Count}: {Type}";
    }
}
