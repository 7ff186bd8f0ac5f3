/// <summary>
/// A buff the player has picked up. BuffController calls BeginBuff once, Update each frame with the
/// game's delta time, and OnBuffRemove when it finished or is cleared.
/// </summary>
public abstract class BuffBase
{
    /// <summary>
    /// Seconds the buff lasts, and seconds it has run.
    /// </summary>
    public float TotalTime;
    public float TimePassed;

    protected bool _isFinished = false;

    public abstract BuffGenerator.BuffType Type
    {
        get;
    }

    public bool IsFinished
    {
        get { return _isFinished; }
    }

    public virtual void BeginBuff()
    {
        _isFinished = false;
    }

    public virtual void Update(float deltaTime)
    {
        TimePassed += deltaTime;
        if (TimePassed >= TotalTime)
        {
            Finished();
        }
    }

    public virtual void OnBuffRemove()
    {
    }

    /// <summary>
    /// Ends the buff; BuffController removes it on its next update.
    /// </summary>
    protected void Finished()
    {
        _isFinished = true;
    }
}
