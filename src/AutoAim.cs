using System;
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

    void Update()
    {
        throw new NotImplementedException();
    }

    public void OnRemoveEnemy(EnemyBase enemy)
    {
        if (_target == enemy)
        {
            _target = null;
        }
    }
}
