/// <summary>
/// Three hooks, called before culling, before rendering and after rendering a camera.
/// </summary>
public interface ICameraCallback
{
    void PreCull();
    void PreRender();
    void PostRender();
}
