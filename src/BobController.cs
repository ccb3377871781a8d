using UnityEngine;

/// <summary>
/// Bob, the person the insect feeds on. His animation drives the flags in _bobAnim.
/// </summary>
public class BobController : MonoBehaviour
{
    public BobAnim _bobAnim;
}
