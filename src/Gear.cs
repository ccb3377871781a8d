using UnityEngine;

/// <summary>
/// The equipped gear: how much blood it holds and how much stamina boosting costs.
/// </summary>
public class Gear : MonoBehaviour
{
    public float blood_capacity = 100;
    public float boost_efficiency = 1;

    public float getblood_capacity()
    {
        return blood_capacity;
    }

    public float getBoostEfficiency()
    {
        return boost_efficiency;
    }
}
