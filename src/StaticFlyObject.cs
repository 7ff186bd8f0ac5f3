using UnityEngine;

public class StaticFlyObject : MonoBehaviour
{
    protected Vector3  BeginPos;
    protected Vector3  EndPos;
    protected ResourcePaire ModelPaire = null;

    protected Vector3 CachedDir;
    protected float Speed = 30f;
    public void SetFlyInfo(Vector3 begin, Vector3 end, float speed)
    {
        BeginPos = begin;
        EndPos = end;
        // Equal begin and end give a zero direction, so the object never moves.
        CachedDir = (EndPos - BeginPos).normalized;
        this.transform.position = begin;
        Speed = speed;
        this.transform.LookAt(end);
    }

    public void SetModel(string model)
    {
        if (ModelPaire == null)
        {
            ModelPaire = ResourceRecycler.Instance.CreateModel(model, Vector3.zero, Quaternion.identity, Vector3.one, true, transform);
        }
    }
    public void DestroyModel()
    {
        if (ModelPaire != null)
        {
            ResourceRecycler.Instance.SafeDestroyModel(ref ModelPaire);
        }
        // This runs whether or not a model was set.
        GameObject.Destroy(gameObject);
    }

    public void Update()
    {
        this.transform.Translate(CachedDir * Speed * GameTimer.Instance.DeltaTime, Space.World);
        if (FlyToEnd())
        {
            DestroyModel();
        }
    }

    public bool FlyToEnd()
    {
        // Arrival means squared distance under 5, so within about 2.24 units, or the end already
        // passed, as a step larger than that window (speed 30 with a large delta time) can do.
        return Vector3.SqrMagnitude(this.transform.position - EndPos) < 5 || Vector3.Dot(EndPos - this.transform.position, CachedDir) < 0;
    }
}
