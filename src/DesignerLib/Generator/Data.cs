namespace Unity.Kit
{
    public abstract class Data
    {
        protected Data() {
        }
    }
}
