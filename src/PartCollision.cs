using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A part of the insect (LowerPart, FrontPart) that reports what it touches, colliders and triggers
/// alike. The object touched last is the one reported.
/// </summary>
public class PartCollision : MonoBehaviour
{
    List<GameObject> touching = new List<GameObject>();

    public bool onLight
    {
        get { return getCollided() && touching.Exists(obj => obj.tag == "Sunlight"); }
    }

    void OnCollisionEnter(Collision other)
    {
        touching.Add(other.gameObject);
    }

    void OnCollisionExit(Collision other)
    {
        touching.Remove(other.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        touching.Add(other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        touching.Remove(other.gameObject);
    }

    public bool getCollided()
    {
        // A destroyed object ends its contact without an exit.
        touching.RemoveAll(obj => obj == null);
        return touching.Count > 0;
    }

    public GameObject collided_obj()
    {
        return getCollided() ? touching[touching.Count - 1] : null;
    }

    public bool isOnSkin()
    {
        return getCollided() && collided_obj().tag == "Skin";
    }
}
