using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Lorry : MonoBehaviour {

    public Transform lorryRoot;
    public bool isEnable = true;

    public void SetEnable(bool enable) {
        isEnable = enable;
    }

    /// <summary>
    /// Raises the collision enter event.
    /// </summary>
    /// <param name="collision">Collision.</param>
    void OnCollisionEnter(Collision collision) {
        if (isEnable) {
            GameObject o = collision.gameObject;
            Lorry l = o.GetComponent<Lorry>();

            // Add a Lorry component if the object has none.
            if (l == null) {
                l = o.AddComponent<Lorry>();
                l.lorryRoot = this.lorryRoot;
            }

            l.SetEnable(true);

            o.transform.parent = lorryRoot;
        }
    }
}
