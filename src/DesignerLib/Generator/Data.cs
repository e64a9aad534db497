    /// <summary>
    /// Abstract base with no members, constructed only through derived classes.
    /// </summary>
    public abstract class Data
    {
        protected Data() {
        }
    }
