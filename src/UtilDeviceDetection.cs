using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバイス情報を取得するユーティリティクラス
/// </summary>
public class UtilDeviceDetection
{
    // センサーごとの平滑値（前回までのローパスフィルター出力）
    private static Vector3 lowPassAcceleration;
    private static Vector3 lowPassUserAcceleration;
    private static Vector3 lowPassGravity;

    // コンストラクタ
    public UtilDeviceDetection()
    {
    }
    
    /// <summary>
    /// 加速度値を取得する
    /// </summary>
    /// <returns>加速度値</returns>
    public static Vector3 calcAcceleration() {
        // Each sensor keeps its own filtered value between calls.
        Vector3 deviceDetection = Input.acceleration;
		deviceDetection = lowPassFilter (deviceDetection, ref lowPassAcceleration);
        return deviceDetection;
    }
    
    /// <summary>
    /// ユーザー加速度値を取得する
    /// </summary>
    /// <returns>ユーザー加速度値</returns>
    public static Vector3 calcUserAcceleration() {
        Vector3 deviceDetection = Input.gyro.userAcceleration;
		deviceDetection = lowPassFilter (deviceDetection, ref lowPassUserAcceleration);
		return deviceDetection;
    }
    
    /// <summary>
    /// 重力加速度値を取得する
    /// </summary>
    /// <returns>重力加速度値.</returns>
    public static Vector3 calcGravity() {
        Vector3 deviceDetection = Input.gyro.gravity;
		deviceDetection = lowPassFilter (deviceDetection, ref lowPassGravity);
        return deviceDetection;
    }
    
    /// <summary>
    /// ローパスフィルター（遠心力除去）
    /// </summary>
    /// <param name="deviceDetection">デバイス情報</param>
    /// <param name="lowPassValue">そのセンサーの平滑値</param>
    /// <returns>デバイス情報(遠心力除去済み)</returns>
    private static Vector3 lowPassFilter(Vector3 deviceDetection, ref Vector3 lowPassValue)
    {
        // Each call moves the kept value 10 % of the way to the new reading, e.g. a reading held
        // at (1,0,0) from zero gives (0.1,0,0), then (0.19,0,0).
        // 前回の平滑値に新しい値を一定割合で合成して平滑化する
        lowPassValue = 0.9f * lowPassValue + 0.1f * deviceDetection;
        
        return lowPassValue;
    }
    
    /// <summary>
    /// ユーザー加速度と重力加速度の内積から、重力方向の加速度の強さを求める
    /// </summary>
    /// <returns>重力方向の加速度値.</returns>
    public static float calcUserAccelerationDirectionOfGravity() {
        Vector3 userAccelerationDetection = calcUserAcceleration();
        Vector3 gravityDetection = calcGravity();
        float userAccelerationLength = Mathf.Sqrt(Mathf.Pow(userAccelerationDetection.x, 2) + Mathf.Pow(userAccelerationDetection.y, 2) + Mathf.Pow(userAccelerationDetection.z, 2)); 
        float gravityLength = Mathf.Sqrt(Mathf.Pow(gravityDetection.x, 2) + Mathf.Pow(gravityDetection.y, 2) + Mathf.Pow(gravityDetection.z, 2)); 
        // The cosine of the angle between the two vectors, so power below is the component of the
        // user acceleration along gravity. A zero user acceleration gives 0/0, which is NaN; NaN
        // fails both squat threshold tests.
        float cosine = ((userAccelerationDetection.x * gravityDetection.x + userAccelerationDetection.y * gravityDetection.y +
            userAccelerationDetection.z * gravityDetection.z) / (userAccelerationLength * gravityLength));
        // Rounded to 0.01, which is the resolution the ±0.15 squat thresholds compare against.
        float power = Mathf.Round(userAccelerationLength * cosine * 100) / 100;
        return power;
    }
    
    /// <summary>
    /// 回転角度値を取得する
    /// </summary>
    /// <returns>回転角度値.</returns>
    public static Vector3 calcGyroRotationRate() {
        Vector3 deviceDetection = Input.gyro.rotationRateUnbiased;
		return deviceDetection;
    }
    
    /// <summary>
    /// クォータニオン値を取得する
    /// </summary>
    /// <returns>クォータニオン値.</returns>
    public static Quaternion calcGyro()
    {
        Quaternion quaternion = Input.gyro.attitude; //クォータニオン値格納用変数
        // Flips the handedness of the gyro attitude by negating x and y, then rotates it into
        // Unity's axes with Euler(90, -90, 0).
        quaternion = Quaternion.Euler(90f, -90f, 0f) * new Quaternion(-quaternion.x, -quaternion.y, quaternion.z, quaternion.w);
        return quaternion;
    }
}
