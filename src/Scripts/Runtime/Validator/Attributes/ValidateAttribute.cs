/*
 * Validates a member by reading what it returns: null passes, a string or a string collection
 * becomes the error list, a ValidationErrors result passes through, false becomes ErrorMessage and
 * true passes. Any other type produces an error naming that type. Validate then replaces every
 * DefaultMessage entry with ErrorMessage, and ApplyFix exposes the flag of the ambient context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
using UnityEngine.Assertions;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
public class ValidateAttribute : ValidationAttribute {
    public string ErrorMessage;
    public static bool ApplyFix {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ValidationAttributeContext.Current.ApplyFix;
    }
    
    public ValidateAttribute() : this("Validation failed") {
        
    }
    public ValidateAttribute(string errorMessage) {
        ErrorMessage = errorMessage;
    }

    public override ValidationErrors Validate(ValidationAttributeContext context, object value) {
        return ValidateInternal(value).ReplaceDefaultMessage(ErrorMessage);
    }
    
    private ValidationErrors ValidateInternal(object value) {
        if (value == null) {
            return ValidationErrors.None;
        }
        // A string is tested before the collection cases, so one message becomes one error; a
        // string[] is taken as it is before any other IEnumerable<string>, which is copied with
        // ToArray.
        string singleMsg = value as string;
        if (singleMsg != null) {
            return singleMsg;
        }
        string[] errors = value as string[];
        if (errors != null) {
            return errors;
        }
        if (value is IEnumerable<string> e) {
            return e.ToArray();
        }
        if (value is ValidationErrors validationErrors) {
            return validationErrors;
        }
        // true yields None and false yields ErrorMessage, so a bool member needs no message of its
        // own.
        if (value is bool b) {
            return b ? ValidationErrors.None : ErrorMessage;
        }
        return "Unknown validation member return type " + value.GetType().Name;
    }
}
