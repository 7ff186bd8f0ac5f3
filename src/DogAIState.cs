/// <summary>
/// What the police dog is doing.
/// </summary>
public enum DogAIState
{
    Idle,
    MoveToTarget,
    MoveToPlayer,
    AttackTarget
}
