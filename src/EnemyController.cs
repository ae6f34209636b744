using UnityEngine;

/// <summary>
/// An enemy in the battle; hud is the point over it where its UI sits.
/// </summary>
public class EnemyController : MonoBehaviour
{
    public Transform hud;
}
