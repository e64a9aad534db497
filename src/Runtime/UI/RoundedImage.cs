/*
 * Draws an Image whose vertices all carry the rect size in uv1, so a shader can read the element's
 * dimensions. Enabling TexCoord1 on the canvas lets that channel reach the shader.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundedImage : Image
{
    protected override void OnEnable()
    {
        base.OnEnable();
        if (canvas != null) canvas.additionalShaderChannels |= AdditionalCanvasShaderChannels.TexCoord1;
    }

    protected override void OnPopulateMesh(VertexHelper mesh)
    {
        base.OnPopulateMesh(mesh);

        var v = new UIVertex();
        for (var i = 0; i < mesh.currentVertCount; i++)
        {
            mesh.PopulateUIVertex(ref v, i);

            v.uv1 = rectTransform.rect.size;
            mesh.SetUIVertex(v, i);
        }
    }
}
