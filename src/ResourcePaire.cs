using UnityEngine;

/// <summary>
/// An object handed out by ResourceRecycler, with the pool name it returns to.
/// </summary>
public class ResourcePaire
{
    public GameObject GameObj;
    public string Name;
}
