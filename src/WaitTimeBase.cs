using System;
using UnityEngine;

/// <summary>
/// Calls a method after some game time, like a coroutine wait: WaitForNextFunc sets the wait and
/// the subclass calls CprToWaitTime every frame it runs. One wait at a time; a new one replaces it.
/// </summary>
public class WaitTimeBase : MonoBehaviour
{
    private float _waitTime;
    private float _waitPassed;
    private Action _nextFunc;

    protected void WaitForNextFunc(float seconds, Action nextFunc)
    {
        _waitTime = seconds;
        _waitPassed = 0f;
        _nextFunc = nextFunc;
    }

    protected void CprToWaitTime()
    {
        if (_nextFunc == null)
        {
            return;
        }
        _waitPassed += GameTimer.Instance.DeltaTime;
        if (_waitPassed >= _waitTime)
        {
            // Cleared first, so the method may start the next wait.
            Action func = _nextFunc;
            _nextFunc = null;
            func();
        }
    }
}
