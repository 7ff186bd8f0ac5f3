using UnityEngine;

/// <summary>
/// Something flying through the scene that is not an enemy (tag "Others"); shots wear its Hp down
/// and it is gone at none.
/// </summary>
public class FlyBase : MonoBehaviour
{
    public float Hp = 10f;

    public virtual void BeHit(float demage)
    {
        Hp -= demage;
        if (Hp <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
