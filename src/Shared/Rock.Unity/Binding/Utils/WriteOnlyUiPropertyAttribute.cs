/*
 * Marker attribute for classes, applied at most once and not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class WriteOnlyUiPropertyAttribute : Attribute
{
}
