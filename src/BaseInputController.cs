/*
 * Returns subclass input clamped to -1..1, or 0 whenever canControl is false.
 */
using UnityEngine;

public abstract class BaseInputController : MonoBehaviour {
    public bool canControl = true;

    public float GetInput() {
        return canControl ? Mathf.Clamp(DoGetInput(), -1f, 1f) : 0f;
    }
    protected abstract float DoGetInput();
}
