/*
 * Moves a pong ball along its own direction vector at a set speed, and picks a new heading on each
 * collision. Rails and other balls send it along the contact normal, and anything else steers it
 * by where the ball struck. Hits can raise the speed up to maxSpeed. Most hits are then packed
 * into a BallHitData, sent to the struck collider through SendMessage and to EventManager
 * listeners. Movement waits for the grow-in tween from Start, and clones are tracked so a parent
 * can destroy them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Ball : PongMonoBehaviour {
    public float speed = 5f;

    [Space]
    public bool addSpeed = true;
    public float speedIncreaseByPaddle = 0.05f;
    public float speedIncreaseByRails = 0.25f;

    public float maxSpeed;

    [Space]
    [Range(0, 1f)]
    public float angleMultiplier = 0.66f;

    [Range(0, 1f)]
    public float randomizeVectorRatio = 0.05f;

    public bool randomizeDirection;

    [Header("Prefabs")]
    public GameObject destroyedPrefab;
    public GameObject hitPrefab;
    public ParticleSystem ps;

    [Space]
    public Vector3 direction;

    private Rails rails;
    private Rigidbody2D rb;
    private Tween showTween;
    private Vector3 previous;

    private List<Ball> childBalls = new List<Ball>();
    private float lastPlayerHit = -9999f;
    private void Awake() {
        rb = GetComponent<Rigidbody2D>();
        rails = FindObjectOfType<Rails>();

        direction = Vector3.down;
    }

    private void Start() {
        showTween = TweenShow();

        if (ps != null) {
            var main = ps.main;
            main.startColor = CurrentColor;
        }
    }

    private void Update() {
        CheckBallOutOfBounds();
    }

    private void FixedUpdate() {
        // The ball holds still until the grow-in tween from Start has finished, so a fresh or
        // cloned ball does not move while it is scaling up.
        if (showTween == null || !showTween.IsPlaying())
            Move();

        previous = transform.position;
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        Vector3 contact = collision.contacts[0].point;
        Vector3 collisionNormal = collision.contacts[0].normal;
        bool atPlayer = false;
        bool atBall = false;

        BallHitData data = new BallHitData {
            position = transform.position,
            hitNormal = collisionNormal,
            direction = direction,
            ballSpeed = speed,
            hitType = BallHitData.HitType.Other,
            collision = collision
        };

        // Map-tagged colliders count as rails: the ball leaves along the contact normal and gains
        // speedIncreaseByRails.
        if (collision.collider.CompareTag("Map")) {
            GameEffector.Instance.BallHitRails(direction);

            // Rotates
            direction = collisionNormal;

            speed += speedIncreaseByRails;

            float angle = Utils.AngleSigned(contact, Vector3.up, Vector3.zero) / 360f;
            if (angle < 0)
                angle += 360;
        } else if (collision.collider.GetComponent<Ball>() != null) {
            // Balls bounce off each other along the contact normal; it is no paddle hit.
            direction = collisionNormal;
            atBall = true;
        } else {
            // Blends the offset from the collider's center with the collider's up axis. With
            // angleMultiplier 0.66, a ball one unit right of a paddle whose up is (0,1) gets
            // (0.66, 0.34), about (0.89, 0.46) once normalized, so off-center hits leave at a
            // wider angle.
            direction = angleMultiplier * (transform.position - collision.collider.transform.position)
                 + (1f - angleMultiplier) * collision.collider.transform.up;
            direction.Normalize();

            // A Player-tagged hit within 0.2 seconds of the last one keeps the new direction but
            // adds no speed and sends no events or effects.
            if (collision.collider.CompareTag("Player") && Time.time < lastPlayerHit + 0.2f)
                return;

            lastPlayerHit = Time.time;

            speed += speedIncreaseByPaddle;

            // Any collider that is neither Map-tagged nor a Ball is reported as a Player hit,
            // whatever its tag.
            atPlayer = true;
        }

        // Randomize
        if (randomizeDirection) {
            // Mixes in a random unit-circle vector; with ratio 0.05 the old heading keeps 95
            // percent of the weight, and Move normalizes the result so speed is unchanged.
            direction = direction.normalized * (1 - randomizeVectorRatio) + (Vector3)Random.insideUnitCircle * randomizeVectorRatio;
        }

        // Speed is capped after every increase; maxSpeed has no default here, so its inspector
        // value sets the cap.
        CheckValidValues();

        data.newDirection = direction;
        data.ballNewSpeed = speed;
        data.hitType = atPlayer ? BallHitData.HitType.Player : atBall ? BallHitData.HitType.Ball : BallHitData.HitType.Rails;

        SendBallHitEvents(data);
        DoCollisionFX(collision);
    }

    public Tween TweenShow() {
        EventManager.OnWave.Invoke(new WaveMessage(transform.position, CurrentColor, 2f));

        // Scale starts at zero so the 0.25 second tween grows the ball to 0.2; FixedUpdate checks
        // this tween before moving.
        transform.localScale = Vector3.zero;
        return transform.DOScale(0.2f, 0.25f);
    }

    public Tween TweenHide() {
        return transform.DOScale(Vector3.zero, 0.25f);
    }

    private void DoCollisionFX(Collision2D collision) {
        FXBallHit(collision);
    }

    private void FXBallHit(Collision2D collision) {
        if (hitPrefab != null)
            SpawnPrefab(hitPrefab, collision.contacts[0].point, Quaternion.identity, CurrentColor);

        colorChanger.FlashOn(5f, 0.25f);
    }

    private void SpawnPrefab(GameObject prefab, Vector3 position, Quaternion rotation, Color color) {
        if (prefab != null) {
            GameObject go = Instantiate(prefab, position, rotation);

            ParticleSystem ps = go.GetComponent<ParticleSystem>();
            if (ps != null) {
                var main = ps.main;
                main.startColor = color;
            }
        }
    }

    public BallData GetBallData() {
        BallData data = new BallData();

        int mask = 1 << LayerMask.NameToLayer("Rails");
        // Casts 100 units along the heading to find where the ball will meet the rails;
        // targetAngle holds the rails' loop fraction from GetTNearToPoint, not degrees.
        RaycastHit2D raycast = Physics2D.Linecast(transform.position, transform.position + direction * 100f, mask);

        if (rails != null) {
            data.position = raycast.point;
            data.ballSpeed = speed;
            data.targetAngle = rails.GetTNearToPoint(raycast.point);
            data.distanceToHit = Vector3.Distance(transform.position, raycast.point);
            data.isValid = true;
        }

        return data;
    }

    public void Clone() {
        Ball b = Instantiate(this);
        childBalls.Add(b);

        // Places the clone one unit from the parent toward the world origin, aims it at the origin
        // and gives it half the parent's speed.
        b.transform.position = transform.position + ((Vector3.zero - transform.position).normalized * 1);
        b.direction = Vector3.zero - b.transform.position;
        b.speed = speed / 2f;

        EventManager.OnCloneBall.Invoke(b);
    }

    public void DestroyBall(bool cascade = true) {
        SpawnPrefab(destroyedPrefab, transform.position, Quaternion.identity, CurrentColor);
        EventManager.OnBallDestroyed.Invoke();

        if (cascade) {
            foreach (var b in childBalls) {
                if (b != null)
                    b.DestroyBall(cascade);
            }
        }

        Destroy(gameObject);
    }

    private void CheckBallOutOfBounds() {
        // A ball more than 15 units from the origin is put back at the origin before listeners
        // hear about it.
        if (Vector3.Distance(transform.position, Vector3.zero) > 15f) {
            transform.position = Vector3.zero;
            // Reposition ball to respawnpoint
            EventManager.OnBallOutOfBounds.Invoke(this);
        }
    }

    private void SendBallHitEvents(BallHitData data) {
        if (data.IsRails) {
            EventManager.OnWave.Invoke(new WaveMessage(data.position, new Color(1f, 0.5f, 0f), 4f));
        }

        // Calls OnBallHit on any script of the struck object, such as Rails, which deforms at the
        // contact point; objects without it are ignored.
        data.collision.collider.SendMessage("OnBallHit", data.collision, SendMessageOptions.DontRequireReceiver);

        EventManager.OnBallHitFull.Invoke(data);
    }

    void Move() {
        // Velocity and spin are zeroed each step so physics adds no motion of its own; speed 5
        // with a 0.02 second step moves 0.1 units.
        rb.velocity = Vector3.zero;
        rb.MovePosition(transform.position + direction.normalized * speed * Time.fixedDeltaTime);
        rb.angularVelocity = 0;
    }

    void CheckValidValues() {
        speed = Mathf.Min(speed, maxSpeed);
    }
}

/// <summary>
/// Some extra structs
/// </summary>
[System.Serializable]
public struct BallHitData {
    /// <summary>
    /// IsValid is true only for Player and Rails hits, so Ball and Other hits are skipped by
    /// listeners that check it.
    /// </summary>
    public enum HitType { Other, Player, Rails, Ball }

    public HitType hitType;

    public Vector3 position;
    public Vector3 hitNormal;

    public Vector3 direction;
    public Vector3 newDirection;

    public float ballSpeed;
    public float ballNewSpeed;
    public Collision2D collision;



    public bool IsPlayer {
        get { return hitType == HitType.Player; }
    }

    public bool IsRails {
        get { return hitType == HitType.Rails; }
    }

    public bool IsValid {
        get { return IsPlayer || IsRails; }
    }
}
