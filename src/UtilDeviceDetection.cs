using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバイス情報を取得するユーティリティクラス
/// </summary>
public class UtilDeviceDetection
{
    // コンストラクタ
    public UtilDeviceDetection()
    {
    }
    
    /// <summary>
    /// 加速度値を取得する
    /// </summary>
    /// <returns>加速度値</returns>
    public static Vector3 calcAcceleration() {
        // The filter keeps no state between calls; it only blends the current sample with a
        // rotated copy of itself.
        Vector3 deviceDetection = Input.acceleration;
		deviceDetection = lowPassFilter (deviceDetection);
        return deviceDetection;
    }
    
    /// <summary>
    /// ユーザー加速度値を取得する
    /// </summary>
    /// <returns>ユーザー加速度値</returns>
    public static Vector3 calcUserAcceleration() {
        Vector3 deviceDetection = Input.gyro.userAcceleration;
		deviceDetection = lowPassFilter (deviceDetection);
		return deviceDetection;
    }
    
    /// <summary>
    /// 重力加速度値を取得する
    /// </summary>
    /// <returns>重力加速度値.</returns>
    public static Vector3 calcGravity() {
        Vector3 deviceDetection = Input.gyro.gravity;
		deviceDetection = lowPassFilter (deviceDetection);
        return deviceDetection;
    }
    
    /// <summary>
    /// ローパスフィルター（遠心力除去）
    /// </summary>
    /// <param name="deviceDetection">デバイス情報</param>
    /// <returns>デバイス情報(遠心力除去済み)</returns>
    private static Vector3 lowPassFilter(Vector3 deviceDetection)
    {
        // Two passes, each mixing 10 % of the vector rotated a quarter turn about z with z
        // negated, e.g. (1,0,0) becomes (0.9,0.1,0) and then (0.8,0.18,0).
        for(int i=0; i<2; i++)
        {
            //直交座標系の基本ベクトルで回転
            Vector3 orthonormalBasisVec = new Vector3(-deviceDetection.y , deviceDetection.x , -deviceDetection.z);
            
            // 回転したベクトルを一定割合で合成して平滑化する
            deviceDetection = 0.9f * deviceDetection + 0.1f * orthonormalBasisVec;
        }
        
        return deviceDetection;
    }
    
    /// <summary>
    /// ユーザー加速度と重力加速度の内積から、重力方向の加速度の強さを求める
    /// </summary>
    /// <returns>重力方向の加速度値.</returns>
    public static float calcUserAccelerationDirectionOfGravity() {
        Vector3 userAccelerationDetection = calcUserAcceleration();
        Vector3 gravityDetection = calcGravity();
        // xValue and inside are the lengths of the user acceleration and gravity vectors.
        float xValue = Mathf.Sqrt(Mathf.Pow(userAccelerationDetection.x, 2) + Mathf.Pow(userAccelerationDetection.y, 2) + Mathf.Pow(userAccelerationDetection.z, 2)); 
        float inside = Mathf.Sqrt(Mathf.Pow(gravityDetection.x, 2) + Mathf.Pow(gravityDetection.y, 2) + Mathf.Pow(gravityDetection.z, 2)); 
        // By precedence this is dot / xValue * inside, so power below equals dot × |gravity|. A
        // zero user acceleration gives 0/0, which is NaN; NaN fails both squat threshold tests.
        float outside = ((userAccelerationDetection.x * gravityDetection.x + userAccelerationDetection.y * gravityDetection.y +
            userAccelerationDetection.z * gravityDetection.z) / xValue * inside);
        // Rounded to 0.01, which is the resolution the ±0.15 squat thresholds compare against.
        float power = Mathf.Round(xValue * outside * 100) / 100;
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
