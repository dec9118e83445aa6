/*
 * Builds a closed loop of resolution + 1 vertices on a regular polygon with sides corners, drawn
 * by the LineRenderer and mirrored into the EdgeCollider2D. The vertex array is the shared state:
 * shape tweens move it toward a new polygon when sides changes, and punch tweens wobble it when
 * OnBallHit passes a hit through Deforme to DeformPoint. Update closes the loop and pushes the
 * array to renderer and collider every frame, so tweens only write the array.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(LineRenderer), typeof(EdgeCollider2D))]
public class Rails : PongMonoBehaviour {
    private Vector3[] vertex;
    private LineRenderer lineRenderer;
    private EdgeCollider2D edgeCollider;
    private Tween shapeTween;

    public int sides = 1;
    public int resolution = 100;
    public float radius = 5f;

    [Space]
    public float vertexChangeDuration = 1f;
    public Ease vertexChangeEase = Ease.InOutBounce;
    public Ease vertexDeformEase = Ease.OutBounce;

    [Header("Ball collisions")]
    public int deformVertexCount = 3;
    public float deformDuration = 1f;
    public float deformAmplitude = 0.1f;
    public float deformDelay = 0.1f;

    [Space]
    public int deformVibrato = 10;
    public float deformElasticity = 1f;

    private float lastDeformation = -9999f;
    private Vector3 lastPoint = Vector3.zero;

    private void Awake() {
        lineRenderer = GetComponent<LineRenderer>();
        // One more position than vertices: UpdateLineRenderer repeats vertex[0] at the end to
        // close the line.
        lineRenderer.positionCount = (resolution + 2);

        vertex = new Vector3[resolution + 1];
        UpdateVertex();

        edgeCollider = GetComponent<EdgeCollider2D>();
        UpdateCollider();
        UpdateLineRenderer();
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.KeypadPlus)) {
            TweenChangeSides(sides + 1);
        } else if (Input.GetKeyDown(KeyCode.KeypadMinus) && sides > 1) {
            TweenChangeSides(sides - 1);
        }

        // A punch on vertex 0 does not move the closing copy, so it is resynced here every frame.
        if (vertex != null)
            vertex[vertex.Length - 1] = vertex[0];
        UpdateLineRenderer();
        UpdateCollider();
    }

    private void OnDestroy() {
        StopTweens();
    }

    private void UpdateVertex() {
        for (int i = 0; i < vertex.Length; i++) {
            vertex[i] = GetPoint(1f / resolution * i);
        }
    }

    private void UpdateCollider() {
        if (edgeCollider == null)
            return;

        edgeCollider.points = Utils.ToVector2(vertex);
    }

    private void UpdateLineRenderer() {
        if (lineRenderer == null)
            return;

        lineRenderer.SetPositions(vertex);
        lineRenderer.SetPosition(vertex.Length, vertex[0]);
    }

    float NormalizeT(float t) {
        // Wraps t into the loop: -0.25 becomes 0.75 and 1.25 becomes 0.25.
        return t % 1f + (t > 0 ? 0 : 1);
    }

    int NormalizeIndex(int index) {
        return index % vertex.Length + (index > 0 ? 0 : vertex.Length);
    }

    float GetTime(int index) {
        index = NormalizeIndex(index);
        return 1f / resolution * index;
    }

    float GetValidSidesT(float t) {
        return (int)(t * sides) / (float)sides;
    }

    float GetValidResolutionT(float t) {
        // Snaps t down to a vertex boundary; vertices sit at i / resolution.
        return (int)(t * resolution) / (float)resolution;
    }

    int GetValidIndexFromT(float t) {
        // Maps t to the vertex at or before it: with resolution 100, t = 0.257 gives index 25.
        return (int)(t * resolution) % vertex.Length;
    }

    public void ChangeColliderState(bool state) {
        if (state)
            colorChanger.EnableColor();
        else
            colorChanger.DisableColor();
    }

    /// <summary>
    /// Retuns the closer point of the rail's vertex array
    /// </summary>
    public Vector3 GetRailPoint(float t) {
        // Unlike GetPoint, this interpolates along the current, possibly deformed vertices,
        // between the vertex at or before t and the next one, wrapping from the last back to index
        // 0.
        t = NormalizeT(t);

        float startT = GetValidResolutionT(t);
        float endT = 1f / resolution + startT;

        int startIndex = GetValidIndexFromT(t);
        int segmentEndIndex = NormalizeIndex(startIndex + 1);

        Vector3 p1 = vertex[startIndex];
        Vector3 p2 = vertex[segmentEndIndex];

        float newT = Utils.Remap(t, startT, endT, 0, 1);
        return Vector3.Lerp(p1, p2, newT);
    }

    /// <summary>
    /// Retuns the closer point of the rail's vertex array
    /// </summary>
    /// <param name="angle">target angle from 0 to 360</param>
    public Vector3 GetRailPointFromAngle(float angle) {
        return GetRailPoint(angle / 360f);
    }

    public Vector3 GetRailNormal(float t) {
        t = NormalizeT(t);

        int startIndex = GetValidIndexFromT(t);
        int segmentEndIndex = NormalizeIndex(startIndex + 1);

        Vector3 p1 = vertex[startIndex];
        Vector3 p2 = vertex[segmentEndIndex];

        return Utils.NormalFromSegment(p1, p2);
    }

    public Vector3 GetSmoothedRailNormal(float t, int additionalSteps = 1) {

        Vector3 normal = GetRailNormal(t);

        for (int i = 1; i <= additionalSteps; i++) {
            // Averages the normal at t with additionalSteps neighboring segments on each side; the
            // default 1 sums three normals and divides by 3.
            normal += GetRailNormal(t + 1f / resolution * i);
            normal += GetRailNormal(t - 1f / resolution * i);
        }

        return normal / (2 * additionalSteps + 1f);
    }

    public Vector3 GetRailNormalFromAngle(float angle) {
        return GetRailNormal(angle / 360f);
    }

    public Vector3 GetPoint(float t) {
        // With 4 sides and t 0.3, the side runs from corner t 0.25 at (radius, 0) to corner t 0.5
        // at (0, -radius), and the point is lerped between them. With 1 side both corners land at
        // (0, radius), so the loop collapses to one point.
        float startT = GetValidSidesT(t);
        float endT = 1f / sides + startT;

        Vector3 p1 = GetRealPoint(startT);
        Vector3 p2 = GetRealPoint(endT);

        float newT = Utils.Remap(t, startT, endT, 0, 1);
        return Vector3.Lerp(p1, p2, newT);
    }

    public Vector3 GetPointFromAngle(float angle) {
        return GetPoint(angle / 360f);
    }

    public Vector3 GetNormal(float t) {
        float startT = GetValidSidesT(t);
        float endT = 1f / sides + startT;

        Vector3 p1 = GetRealPoint(startT);
        Vector3 p2 = GetRealPoint(endT);

        float dx = p2.x - p1.x;
        float dy = p2.y - p1.y;

        // Rotates the side vector a quarter turn; for the side from (0, r) to (r, 0), dx = r and
        // dy = -r give (-0.71, -0.71), pointing toward the center.
        return new Vector3(dy, -dx).normalized;
    }

    public Vector3 GetNormalFromAngle(float angle) {
        return GetNormal(angle / 360f);
    }

    private Vector3 GetRealPoint(float t) {
        // t = 0 is the top (0, radius) and t = 0.25 is (radius, 0), so t runs clockwise.
        t *= Mathf.PI * 2f;
        return new Vector3(radius * Mathf.Sin(t), radius * Mathf.Cos(t));
    }

    /// <summary>
    /// Deforme the index spot
    /// </summary>
    public Tween DeformPoint(int index) {
        return DeformPoint(index, 0f);
    }

    public Tween DeformPoint(int index, float initialDelay) {
        return DeformPoint(index, initialDelay, 1f);
    }

    public Tween DeformPoint(int index, float initialDelay, float amplitudeMultiplier) {
        // Wraps into 0..vertex.Length - 2 so the closing copy is never targeted; with resolution
        // 100, index -1 becomes 99, the neighbor before vertex 0.
        index %= (vertex.Length - 1);
        index = index < 0 ? (vertex.Length - 1) + index : index;

        float t = GetTime(index);

        Vector3 normal = GetNormal(t);

        Sequence s = DOTween.Sequence();
        if (initialDelay > 0)
            s.AppendInterval(initialDelay);
        // Resets the vertex to its rest spot on the current polygon before queuing the punch.
        vertex[index] = GetPoint((float)index / resolution);
        s.Append(DOTween.Punch(() => vertex[index], x => vertex[index] = x, normal * deformAmplitude * amplitudeMultiplier, deformDuration, deformVibrato, deformElasticity));

        return s;
    }

    public void Deforme(float t, float multiplier = 1f) {
        int index = GetValidIndexFromT(t);
        Deforme(index, multiplier);
    }

    public float GetTNearToPoint(Vector3 point) {
        return (float)GetIndexNearToPoint(point) / resolution;
    }

    public int GetIndexNearToPoint(Vector3 point) {
        int i = -1;
        float dist = float.MaxValue;
        for (int j = 0; j < vertex.Length; j++) {
            float tempDist = Vector3.Distance(vertex[j], point);
            if (tempDist < dist) {
                dist = tempDist;
                i = j;
            }
        }
        // Scans every vertex; a point farther than 0.2 from all of them gives -1, which Deforme
        // treats as no hit.
        return (dist < 0.2f) ? i : -1;
    }

    public void Deforme(Vector3 point, float multiplier = 1f) {
        // Skips a second hit close to the last one (within 0.25 units) while its wobble still runs.
        if (Time.time < lastDeformation + deformDuration && Vector3.Distance(point, lastPoint) < 0.25f)
            return;

        lastDeformation = Time.time;
        lastPoint = point;

        int index = GetIndexNearToPoint(point);
        if (index != -1) {
            Deforme(index, multiplier);
        }
    }

    public void Deforme(int startIndex, float multiplier = 1f) {
        // With deformVertexCount 3 and multiplier 1, range is 3 and indexList is [s, s+1, s-1,
        // s+2, s-2, s+3, s-3]; neighbors past either end are wrapped by DeformPoint.
        int range = (int)(deformVertexCount * multiplier);

        int[] indexList = new int[2 * range + 1];

        indexList[0] = startIndex;
        for (int i = 1; i <= range; i++) {
            indexList[2 * i - 1] = startIndex + i;
            indexList[2 * i] = startIndex - i;
        }

        Sequence s = DOTween.Sequence();
        s.Join(DeformPoint(indexList[0], 0f, multiplier));

        for (int i = 1; i <= range; i++) {
            // Neighbor i gets amplitude 1 - i/(range+1) and delay deformDelay * i: for range 3
            // that is 0.75, 0.5, 0.25 after 0.1, 0.2, 0.3 seconds.
            float amplitude = (1 - ((float)i / (range + 1))) * multiplier;
            s.Join(DeformPoint(indexList[2 * i - 1], deformDelay * i, amplitude));
            s.Join(DeformPoint(indexList[2 * i], deformDelay * i, amplitude));
        }

        // Every deform sequence targets the rails, so StopTweens kills them all.
        s.SetTarget(this).OnComplete(() => { UpdateLineRenderer(); UpdateCollider(); });
    }

    private Tween TweenUpdateVertex(float duration) {
        if (shapeTween != null)
            shapeTween.Kill();

        Sequence s = DOTween.Sequence();

        // Each vertex's target is computed now from the current sides, and local_i keeps each
        // closure on its own index.
        for (int i = 0; i < vertex.Length; i++) {
            int local_i = i;

            s.Join(DOTween.To(() => vertex[local_i], x => vertex[local_i] = x, GetPoint(1f / resolution * local_i), duration)
                .SetEase(vertexChangeEase));
        }
        s.AppendCallback(() => { UpdateLineRenderer(); UpdateCollider(); });

        shapeTween = s.SetTarget(this);
        return s;
    }

    public Tween TweenChangeSides(int sides) {
        return TweenChangeSides(sides, vertexChangeDuration);
    }

    public Tween TweenChangeSides(int sides, float duration) {
        // Sides must be set before TweenUpdateVertex, whose targets come from GetPoint; StopTweens
        // also cuts short any running deformation.
        this.sides = sides;

        StopTweens();

        return TweenUpdateVertex(duration);
    }

    public Tween TweenShow(float delay) {
        sides = 1;
        Sequence s = DOTween.Sequence();

        for (int i = 2; i <= 5; i++) {
            s.Append(TweenChangeSides(i, delay));
        }

        return s;
    }

    public Tween TweenHide(float delay) {
        sides = Mathf.Min(sides, 6);
        Sequence s = DOTween.Sequence();

        for (int i = 5; i >= 1; i--) {
            s.Append(TweenChangeSides(i, delay));
        }

        return s;
    }

    public void StopTweens() {
        // Kills shape and deformation tweens alike, since both are targeted at this; OnDestroy
        // relies on it so no tween writes vertices afterwards.
        List<Tween> tweens = DOTween.TweensByTarget(this);
        if (tweens != null)
            foreach (var tween in tweens) {
                tween.Kill();
            }
    }

    public void OnBallHit(Collision2D collision) {
        Deforme(collision.contacts[0].point, 1f);
        colorChanger.FlashOn(1.1f, 0.125f);
    }
}
