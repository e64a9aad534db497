using System;
using System.Collections.Generic;

public static class ExceptionExtensions
{
    /// <summary>
    /// The exception, then its inner exceptions (the InnerException chain, and every inner exception of an AggregateException).
    /// </summary>
    public static IEnumerable<Exception> InnerExceptionsAndSelf(this Exception e)
    {
        if (e == null)
            yield break;

        yield return e;

        if (e is AggregateException aggregate)
        {
            foreach (Exception inner in aggregate.InnerExceptions)
            foreach (Exception nested in inner.InnerExceptionsAndSelf())
                yield return nested;
        }
        else
        {
            foreach (Exception nested in e.InnerException.InnerExceptionsAndSelf())
                yield return nested;
        }
    }
}
