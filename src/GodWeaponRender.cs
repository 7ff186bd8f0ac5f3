using UnityEngine;

/// <summary>
/// Shows a god weapon model black while it is locked and in its own materials once unlocked.
/// </summary>
public class GodWeaponRender : MonoBehaviour
{
    protected Renderer[] Renderers;
    protected Material[] OriginMaterials;
    protected Material Black;

    /// <summary>
    /// Remembers the model's own materials the first time.
    /// </summary>
    protected void CacheOrigin()
    {
        if (Renderers != null)
        {
            return;
        }
        Renderers = GetComponentsInChildren<Renderer>(true);
        OriginMaterials = new Material[Renderers.Length];
        for (int i = 0; i < Renderers.Length; i++)
        {
            OriginMaterials[i] = Renderers[i].sharedMaterial;
        }
    }

    public void SetBlack()
    {
        CacheOrigin();
        if (Black == null)
        {
            Black = new Material(Shader.Find("Diffuse"));
            Black.color = Color.black;
        }
        foreach (Renderer render in Renderers)
        {
            render.sharedMaterial = Black;
        }
    }

    public void SetOrigin()
    {
        CacheOrigin();
        for (int i = 0; i < Renderers.Length; i++)
        {
            Renderers[i].sharedMaterial = OriginMaterials[i];
        }
    }
}
