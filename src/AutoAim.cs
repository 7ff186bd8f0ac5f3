using UnityEngine;

/// <summary>
/// Turns the view to an enemy by itself while the player does not touch the screen; Target is the
/// enemy under the sight, which OperationController then shoots.
/// </summary>
public class AutoAim : MonoBehaviour
{
    protected EnemyBase _target;

    public EnemyBase Target
    {
        get { return _target; }
    }

    /// <summary>
    /// Degrees the view turns a second.
    /// </summary>
    public float TurnSpeed = 90f;

    /// <summary>
    /// Turns towards the nearest enemy inside the view's limits; it is the target once the sight
    /// is on it.
    /// </summary>
    void Update()
    {
        OperationController operation = OperationController.Instance;
        Transform cam = operation.MainCamera.transform;
        EnemyBase nearest = null;
        Vector3 aim = Vector3.zero;
        float nearestDistance = float.MaxValue;
        foreach (GroundEnemyAIBase enemy in EnemyController.Instance.GroundEnemySet)
        {
            Check(operation, cam, enemy, enemy.AimCenter.position, ref nearest, ref aim, ref nearestDistance);
        }
        foreach (AirEnemyInstance enemy in EnemyController.Instance.AirEnemySet)
        {
            Check(operation, cam, enemy, enemy.transform.position, ref nearest, ref aim, ref nearestDistance);
        }
        _target = null;
        if (nearest == null)
        {
            return;
        }
        Quaternion look = Quaternion.LookRotation(aim - cam.position);
        Transform rotate = operation.RotateTrans;
        Quaternion turn = Quaternion.Inverse(cam.rotation) * rotate.rotation;
        float step = TurnSpeed * GameTimer.Instance.DeltaTime;
        float angle = Quaternion.Angle(cam.rotation, look);
        rotate.rotation = Quaternion.Slerp(cam.rotation, look, angle <= step ? 1f : step / angle) * turn;
        if (angle <= step)
        {
            _target = nearest;
        }
    }

    private static void Check(OperationController operation, Transform cam, EnemyBase enemy, Vector3 point, ref EnemyBase nearest, ref Vector3 aim, ref float nearestDistance)
    {
        float distance = Vector3.SqrMagnitude(point - cam.position);
        if (distance < nearestDistance && !operation.IsOutOfSight(Quaternion.LookRotation(point - cam.position)))
        {
            nearest = enemy;
            aim = point;
            nearestDistance = distance;
        }
    }

    public void OnRemoveEnemy(EnemyBase enemy)
    {
        if (_target == enemy)
        {
            _target = null;
        }
    }
}
