/*
 * Requires the Texture, or a Sprite's texture, in a field to have anisoLevel 4, reporting the name
 * and asset path when it does not. Empty fields pass, and other Unity object types get a usage
 * error.
 */
using UnityEngine;

public class ValidateWorldTextureAttribute : ValidationAttribute {
    public override ValidationErrors Validate(ValidationAttributeContext context, object value) {
        // Values that are not Unity objects, and unassigned or destroyed references, all compare
        // null here and pass.
        if (value as Object == null) {
            return ValidationErrors.None;
        }
        if (!TryGetTexture(value, out var tex)) {
            return "ValidateWorldTextureAttribute attribute can be used only on Sprite or Texture fields";
        }
            
        return tex.anisoLevel != 4 
            ? $"World texture '{tex.name}' should have anisoLevel 4, path: {EditorUtils.GetAssetPath(tex)}"
            : ValidationErrors.None;
    }

    private bool TryGetTexture(object value, out Texture tex) {
        if (value.TryCast(out tex)) {
            return true;
        }
        if (value.TryCast(out Sprite sprite)) {
            tex = sprite.texture;
            return true;
        }
        return false;
    }
}
