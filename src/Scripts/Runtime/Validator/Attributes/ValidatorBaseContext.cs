/// <summary>
/// Context of one validator run: the object being validated and whether fixes are applied instead of reported.
/// </summary>
public class ValidatorBaseContext {
    public bool ApplyFix { get; set; }
    public object Context { get; set; }
}
