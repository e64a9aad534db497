/*
 * NotNullAttribute that defaults to nullable, so empty values pass unless it is constructed with
 * false.
 */
namespace Rock.Unity
{
    public class TextMeshProSpriteAttribute : NotNullAttribute
    {
        public TextMeshProSpriteAttribute() : this(true)
        {
        }

        public TextMeshProSpriteAttribute(bool nullable) : base(nullable)
        {
        }
    }
}
