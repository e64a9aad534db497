namespace Rock.Scheduler
{
    /// <summary>Returns a reference to a value of the context.</summary>
    public delegate ref TResult RefGetter<T, TResult>(T context);
}
