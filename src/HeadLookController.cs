/*
 * Turns bone chains toward a target point after animation each frame. Start records each segment's
 * chain, its original local rotations and the root's look and up directions in the parent space of
 * the segment's first bone. Each LateUpdate, Bend resets the chain to those rotations, eases
 * stored horizontal and vertical angles toward the target's and spreads the clamped bend over the
 * bones; non-affected joints are then blended back toward their rotation from before the bend.
 */
using UnityEngine;

/// <summary>
/// 首振り: turns each segment's chain of bones toward target (set by CursorHit every frame).
/// Angles are measured in the space of the first bone's parent, eased by responsiveness, held
/// within maxAngleDifference and maxBendingAngle and spread over the chain.
/// </summary>
public class HeadLookController : MonoBehaviour
{
    public Transform rootNode;                          // 向きの基準 (this transform when not set)
    /// <summary>
    /// Empty by default, so with no segments nothing bends.
    /// </summary>
    public BendingSegment[] segments = new BendingSegment[0];
    public NonAffectedJoints[] nonAffectedJoints = new NonAffectedJoints[0];
    public Vector3 headLookVector = Vector3.forward;    // rootNode の正面
    public Vector3 headUpVector = Vector3.up;           // rootNode の上
    /// <summary>
    /// A world-space point, read by Bend each frame.
    /// </summary>
    public Vector3 target = Vector3.zero;

    void Start()
    {
        if (rootNode == null)
        {
            rootNode = transform;
        }

        foreach (BendingSegment segment in segments)
        {
            Transform[] chain = GetChain(segment);
            // Bend resets each bone to these rotations before bending, so bends never pile up from
            // frame to frame.
            segment.chainLength = chain.Length;
            segment.origRotations = new Quaternion[chain.Length];
            for (int i = 0; i < chain.Length; i++)
            {
                segment.origRotations[i] = chain[i].localRotation;
            }

            // Look and up are stored relative to the first bone's parent, so later turns of that
            // parent carry the reference along with it.
            Quaternion toSegment = Quaternion.Inverse(ParentRotation(segment));
            segment.referenceLookDir = toSegment * (rootNode.rotation * headLookVector).normalized;
            segment.referenceUpDir = toSegment * (rootNode.rotation * headUpVector).normalized;
            segment.dirUp = segment.referenceUpDir;
            segment.angleH = 0;
            segment.angleV = 0;
        }
    }

    void LateUpdate()
    {
        // 影響を受けない関節の姿勢を覚えておく
        Quaternion[] jointRotations = new Quaternion[nonAffectedJoints.Length];
        for (int i = 0; i < nonAffectedJoints.Length; i++)
        {
            jointRotations[i] = nonAffectedJoints[i].joint.rotation;
        }

        foreach (BendingSegment segment in segments)
        {
            Bend(segment);
        }

        for (int i = 0; i < nonAffectedJoints.Length; i++)
        {
            Transform joint = nonAffectedJoints[i].joint;
            // effect 0 restores the joint's rotation from before the bend, 1 keeps the bent one,
            // and 0.5 lands halfway.
            joint.rotation = Quaternion.Slerp(jointRotations[i], joint.rotation, nonAffectedJoints[i].effect);
        }
    }

    private void Bend(BendingSegment segment)
    {
        Transform[] chain = GetChain(segment);
        for (int i = 0; i < chain.Length; i++)
        {
            chain[i].localRotation = segment.origRotations[i];
        }

        Quaternion parentRotation = ParentRotation(segment);
        Vector3 look = segment.referenceLookDir;
        Vector3 up = segment.referenceUpDir;
        Vector3 right = Vector3.Cross(up, look);
        // Direction from the first bone to the target, turned into the same parent space as the
        // reference directions.
        Vector3 toTarget = Quaternion.Inverse(parentRotation) * (target - segment.firstTransform.position);

        // 目標の水平角と垂直角
        Vector3 flat = Vector3.ProjectOnPlane(toTarget, up);
        // Signed angle about up from look to the target's flat direction; the cross product's sign
        // picks the side.
        float wantH = Mathf.Atan2(Vector3.Dot(Vector3.Cross(look, flat), up), Vector3.Dot(look, flat)) * Mathf.Rad2Deg;
        // 90 minus the angle from up: a target level with the bone gives 0, and one 45 degrees
        // above gives 45.
        float wantV = 90f - Vector3.Angle(up, toTarget);
        // A target at the bone itself gives no direction, so both angles fall back to 0.
        if (toTarget == Vector3.zero)
        {
            wantH = 0;
            wantV = 0;
        }

        wantH = Mathf.Clamp(wantH, -segment.maxAngleDifference, segment.maxAngleDifference);
        wantV = Mathf.Clamp(wantV, -segment.maxAngleDifference, segment.maxAngleDifference);

        // 小さな差は無視する
        if (Mathf.Abs(wantH - segment.angleH) < segment.thresholdAngleDifference)
        {
            // With a threshold of 10, a stored 5 and a wanted 12, the angle stays at 5.
            wantH = segment.angleH;
        }
        if (Mathf.Abs(wantV - segment.angleV) < segment.thresholdAngleDifference)
        {
            wantV = segment.angleV;
        }

        // The share of the remaining gap covered this frame: responsiveness 5 at 1/60 s moves
        // about 8 percent of the way, and Lerp stops at the target once this reaches 1.
        float ease = segment.responsiveness * Time.deltaTime;
        segment.angleH = Mathf.Lerp(segment.angleH, wantH, ease);
        segment.angleV = Mathf.Lerp(segment.angleV, wantV, ease);

        // The eased angle is scaled, then clamped: multiplier 0.7 on 60 degrees gives 42, cut
        // further when maxBendingAngle is smaller.
        float bendH = Mathf.Clamp(segment.angleH * segment.bendingMultiplier, -segment.maxBendingAngle, segment.maxBendingAngle);
        float bendV = Mathf.Clamp(segment.angleV * segment.bendingMultiplier, -segment.maxBendingAngle, segment.maxBendingAngle);
        // Horizontal turn about up, vertical tilt about right; the minus sign makes a positive
        // angle lift the look direction.
        Quaternion bend = Quaternion.AngleAxis(bendH, up) * Quaternion.AngleAxis(-bendV, right);
        segment.dirUp = bend * up;

        // チェーン全体に分けて曲げる
        Quaternion worldBend = parentRotation * bend * Quaternion.Inverse(parentRotation);
        // The bend is split into equal steps, one per bone. Each bone already inherits its
        // parents' steps, so the k-th bone ends up turned by k steps: with three bones and a 30
        // degree bend, each adds 10 and the last faces the full 30.
        Quaternion step = Quaternion.Slerp(Quaternion.identity, worldBend, 1f / chain.Length);
        for (int i = 0; i < chain.Length; i++)
        {
            chain[i].rotation = step * chain[i].rotation;
        }
    }

    private Quaternion ParentRotation(BendingSegment segment)
    {
        // A first bone at the root of the hierarchy uses world space.
        Transform parent = segment.firstTransform.parent;
        return parent == null ? Quaternion.identity : parent.rotation;
    }

    // firstTransform から lastTransform までのボーン
    private Transform[] GetChain(BendingSegment segment)
    {
        System.Collections.Generic.List<Transform> chain = new System.Collections.Generic.List<Transform>();
        // The walk goes up from the last bone and inserts each bone at the front, stopping at
        // firstTransform.
        for (Transform t = segment.lastTransform; t != null; t = t.parent)
        {
            chain.Insert(0, t);
            if (t == segment.firstTransform)
            {
                break;
            }
        }
        return chain.ToArray();
    }
}
