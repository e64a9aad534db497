/*
 * An immutable list of error messages plus whether a fix is available; no errors means valid.
 * Strings, string arrays and ArrayReaders convert implicitly without a fix, and a null string or a
 * null first entry gives None. DefaultMessage marks entries that ReplaceDefaultMessage swaps for
 * an attribute's own message, and the + operator joins two results, keeping the fix flag if either
 * has it.
 */
using System;
using Rock;
using UnityEngine;

public struct ValidationErrors {
    public const string DefaultMessage = "";
    
    /// <summary>
    /// None has an empty array, so HasErrors is false and adding it to another result returns that
    /// result unchanged.
    /// </summary>
    public static readonly ValidationErrors None = new(EmptyArray<string>.Value, false);
    public static readonly ValidationErrors DefaultErrorWithFix = new(new[]{DefaultMessage}, true);
    public static readonly ValidationErrors DefaultErrorNoFix = new(new[]{DefaultMessage}, false);

    public readonly ArrayReader<string> Errors;
    public readonly bool IsFixAvailable;

    public bool HasErrors => Errors.Count > 0;

    private ValidationErrors(ArrayReader<string> value, bool isFixAvailable) {
        Errors = value;
        IsFixAvailable = isFixAvailable;
    }

    public static ValidationErrors Create(string error, bool isFixAvailable) {
        if (error == null) {
            return None;
        }
        return new ValidationErrors(new[] { error }, isFixAvailable);
    }
    public static ValidationErrors Create(ArrayReader<string> errors, bool isFixAvailable) {
        // Only the first entry is checked for null; later nulls stay in the list.
        if (errors.OrEmpty().At(0) == null) {
            return None;
        }

        return new ValidationErrors(errors, isFixAvailable);
    }

    public ArrayReader<string>.Enumerator GetEnumerator() {
        return Errors.GetEnumerator();
    }

    public ValidationErrors ReplaceDefaultMessage(string newErrorMessage) {
        // For ["", "x", ""] where DefaultMessage is "", replacing with "Bad" gives ["Bad", "x",
        // "Bad"]; the entries are copied into a new array first, and a result with no such entry
        // is returned as it is.
        int idx = Errors.IndexOf(DefaultMessage);
        if (idx >= 0) {
            var arr = Errors.ToArray();
            arr[idx] = newErrorMessage;
            for (int i = idx + 1; i < arr.Length; i++) {
                if (arr[i] == DefaultMessage) {
                    arr[i] = newErrorMessage;
                }
            }
            return new ValidationErrors(arr, IsFixAvailable);
        }
        return this;
    }
    
    public static ValidationErrors operator +(ValidationErrors x, ValidationErrors y) {
        // A result without errors never affects the other, including its fix flag.
        if (!x.HasErrors) {
            return y;
        }
        if (!y.HasErrors) {
            return x;
        }
        // Both lists are joined in order, and a fix counts as available if either side had one.
        return new ValidationErrors(x.Errors.Append(y.Errors), x.IsFixAvailable | y.IsFixAvailable);
    }

    public static implicit operator ValidationErrors(string value) => Create(value, false);
    public static implicit operator ValidationErrors(ArrayReader<string> value) => Create(value, false);
    public static implicit operator ValidationErrors(string[] value) => Create(value, false);
}
