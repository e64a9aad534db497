/*
 * Carries what a validation attribute needs: the validator context, the instance holding the
 * member, the member path and a handler that writes fixes. SetContext returns a token that makes a
 * context the ambient Current, which static code such as ValidateAttribute.ApplyFix reads.
 * WriteFixValue hands the validator context, the instance and the new value to the write handler.
 */
using System.Reflection;

public readonly struct ValidationAttributeContext {
    public readonly ValidatorBaseContext ValidatorContext;
    public readonly object Instance;
    public readonly ArrayReader<MemberInfo> MemberPath;
    public readonly IValidatorWriteHandler WriteHandler;
    
    public static ValidationAttributeContext Current => ContextToken<ValidationAttributeContext>.Current;
    public bool ApplyFix => ValidatorContext.ApplyFix;
    
    /// <summary>
    /// Last member in path is the member with attribute, every earlier member is container
    /// </summary>
    public MemberInfo Member => MemberPath.Count > 0 ? MemberPath[MemberPath.Count - 1] : null;

    /// <summary>
    /// An empty member path makes Member null.
    /// </summary>
    public ValidationAttributeContext(ValidatorBaseContext validatorContext, object instance, ArrayReader<MemberInfo> memberPath, IValidatorWriteHandler writeHandler) {
        ValidatorContext = validatorContext;
        Instance = instance;
        MemberPath = memberPath;
        WriteHandler = writeHandler;
    }

    public void WriteFixValue(object value) {
        WriteHandler.Write(ValidatorContext, Instance, value);
    }
    
    public static ContextToken<ValidationAttributeContext> SetContext(ValidationAttributeContext context) {
        return new ContextToken<ValidationAttributeContext>(ref context);
    }
}
