/*
 * Exposes one inspector-editable float, Speed, defaulting to 1.5.
 */
using UnityEngine;

public class EffectSpeed : MonoBehaviour {

    public float Speed = 1.5f;
    
    void Awake() {
    }
}
