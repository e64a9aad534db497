/*
 * NotNullAttribute with an IsFlag setting. The chained defaults give IsFlag true and nullable
 * true, so empty values pass Validate.
 */
namespace Rock.Unity
{
    public class EnumFlagAttribute : NotNullAttribute
    {
        public bool IsFlag;

        public EnumFlagAttribute() : this(true)
        {
        }

        public EnumFlagAttribute(bool isFlag) : this(isFlag, true)
        {
        }

        public EnumFlagAttribute(bool isFlag, bool nullable) : base(nullable)
        {
            IsFlag = isFlag;
        }
    }
}
