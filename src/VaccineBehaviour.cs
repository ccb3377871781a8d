using UnityEngine;

/// <summary>
/// A shield of the mini game. It spreads and drifts like a cell, and can be linked only while
/// touchable, which turns on and off every touchable_interval seconds.
/// </summary>
public class VaccineBehaviour : CellBehavior
{
    public bool touchable = true;
    public float touchable_interval = 2;
    float timer;

    protected override void Update()
    {
        base.Update();
        timer += Time.deltaTime;
        if (timer >= touchable_interval) {
            touchable = !touchable;
            timer = 0;
        }
    }
}
