using UnityEngine;

/// <summary>
/// A blood cell of the mini game. It spreads to a random spot around where it spawned, then drifts
/// in a random direction on the XZ plane, turning back at the edge of its range.
/// </summary>
public class CellBehavior : MonoBehaviour
{
    public bool touched;
    public float range = 4;
    public float speed = 1;

    Vector3 spawn;
    Vector3 direction;
    bool stopMoving;
    string collided_tag;

    // Start is called before the first frame update
    void Start()
    {
        spawn = transform.position;
        transform.position = spawn + new Vector3(Random.Range(-range, range), 0, Random.Range(-range, range));
        float angle = Random.Range(0f, 2 * Mathf.PI);
        direction = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        if (stopMoving) {
            return;
        }
        transform.position += direction * speed * Time.deltaTime;
        Vector3 offset = transform.position - spawn;
        if (Mathf.Abs(offset.x) > range) {
            direction.x = offset.x > 0 ? -Mathf.Abs(direction.x) : Mathf.Abs(direction.x);
        }
        if (Mathf.Abs(offset.z) > range) {
            direction.z = offset.z > 0 ? -Mathf.Abs(direction.z) : Mathf.Abs(direction.z);
        }
    }

    /// <summary>
    /// Cleared before each physics step, so the tag is only that of a trigger touched in this step.
    /// </summary>
    void FixedUpdate()
    {
        collided_tag = null;
    }

    void OnTriggerEnter(Collider other)
    {
        collided_tag = other.tag;
    }

    void OnTriggerStay(Collider other)
    {
        collided_tag = other.tag;
    }

    public string getcollided_tag()
    {
        return collided_tag;
    }

    public void setstopMoving(bool stopMoving)
    {
        this.stopMoving = stopMoving;
    }
}
