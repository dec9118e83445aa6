/*
 * Pushes each Ball inside its trigger circle away from the center by adding to the ball's
 * direction every physics step; Awake sizes the collider to radius.
 */
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D))]
public class ForceField : MonoBehaviour {
    public float radius = 2f;
    public float forceIntensity = 0.01f;
    public bool decayForceWithDistance;

    private Ball _ball;
    private CircleCollider2D col;

    private void Awake() {
        col = GetComponent<CircleCollider2D>();
        col.radius = radius;
    }

    private void OnDrawGizmos() {
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    private void OnTriggerStay2D(Collider2D collision) {
        var go = collision.gameObject;

        _ball = go.GetComponent<Ball>();
        if (_ball != null) {
            float dist = Vector3.Distance(transform.position, _ball.transform.position);
            // With decay, force falls off linearly: radius 2 and distance 1 give half of
            // forceIntensity, and the edge gives none.
            float currentForce = decayForceWithDistance ? Mathf.Lerp(0, forceIntensity, (radius - dist) / radius) : forceIntensity;

            _ball.direction += (_ball.transform.position - transform.position).normalized * currentForce;
        }
    }
}
