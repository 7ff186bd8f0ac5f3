using UnityEngine;

/// <summary>
/// A target object (tag "Target..."): a shot hits it with a direct and a splash amount; the
/// direct amount wears its Hp down and it is gone at none.
/// </summary>
public class TargetBase : MonoBehaviour
{
    public float Hp = 100f;

    public virtual void BeHit(float demage, float splashDemage)
    {
        Hp -= demage;
        if (Hp <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
