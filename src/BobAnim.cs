using UnityEngine;

/// <summary>
/// Flags that Bob's animation sets: Moving while he moves, Damage_Player while his swat can hit.
/// </summary>
public class BobAnim : MonoBehaviour
{
    public bool Moving;
    public bool Damage_Player;
}
