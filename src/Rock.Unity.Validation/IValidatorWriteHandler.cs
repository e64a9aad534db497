/// <summary>
/// Writes a value into an instance, with a validator context supplied.
/// </summary>
public interface IValidatorWriteHandler
{
    void Write(ValidatorBaseContext context, object instance, object value);
}
