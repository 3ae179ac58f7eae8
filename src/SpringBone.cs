using UnityEngine;

/// <summary>
/// 揺れもの: the bone's tip swings with spring physics and the bone turns to follow it.
/// SpringManager calls UpdateSpring once a frame; RandomWind writes springForce.
/// </summary>
public class SpringBone : MonoBehaviour
{
    public Transform tip;                                       // ボーンの先端 (the first child when not set)
    public float stiffness = 0.05f;                             // 元の向きに戻る強さ
    public float drag = 0.2f;                                   // 速度の減衰
    public Vector3 gravity = new Vector3(0, -0.0002f, 0);       // 重力
    public Vector3 springForce = Vector3.zero;                  // 外力 (風)
    public float radius = 0.05f;                                // 先端の当たり判定
    public SpringCollider[] colliders = new SpringCollider[0];

    private bool ready = false;
    private Quaternion restLocalRotation;
    private Vector3 restLocalTip;
    private float length;
    private Vector3 tipPosition;
    private Vector3 velocity;

    void Start()
    {
        Setup();
    }

    private void Setup()
    {
        if (tip == null && transform.childCount > 0)
        {
            tip = transform.GetChild(0);
        }
        restLocalRotation = transform.localRotation;
        restLocalTip = transform.InverseTransformPoint(tip.position);
        length = Vector3.Distance(transform.position, tip.position);
        tipPosition = tip.position;
        velocity = Vector3.zero;
        ready = true;
    }

    public void UpdateSpring()
    {
        if (!ready)
        {
            Setup();
        }

        // 元の姿勢から計算する
        transform.localRotation = restLocalRotation;
        Vector3 origin = transform.position;
        Vector3 restTip = transform.TransformPoint(restLocalTip);

        // 戻る力、減衰、重力と外力
        velocity = velocity * (1f - drag) + (restTip - tipPosition) * stiffness + gravity + springForce;
        Vector3 next = KeepLength(origin, tipPosition + velocity);

        // コライダーの球から押し出す
        for (int i = 0; i < colliders.Length; i++)
        {
            SpringCollider col = colliders[i];
            if (col == null)
            {
                continue;
            }
            Vector3 away = next - col.transform.position;
            float minDistance = radius + col.radius;
            if (away.magnitude < minDistance)
            {
                next = KeepLength(origin, col.transform.position + away.normalized * minDistance);
            }
        }

        velocity = next - tipPosition;
        tipPosition = next;

        // 先端の方向へボーンを回す
        transform.rotation = Quaternion.FromToRotation(restTip - origin, next - origin) * transform.rotation;
    }

    private Vector3 KeepLength(Vector3 origin, Vector3 point)
    {
        return origin + (point - origin).normalized * length;
    }
}
