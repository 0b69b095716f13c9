/*
 * On Low quality, destroys its whole GameObject; otherwise destroys only this component.
 */
using UnityEngine;

public class QualityDestroy : MonoBehaviour {

    void Awake() {
        if (QualityManager.quality == Quality.Low)
        {
            Destroy(gameObject);
        }
        else {
            Destroy(this);
        }
    }
}
