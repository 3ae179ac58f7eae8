/*
 * Each frame, reads acceleration and a gyro rotation from UtilDeviceDetection, counts sit-ups with
 * a two-state threshold check on acceleration Y and Z, and measures frames per second. It then
 * writes all of these values into the assigned Text fields. All five Text references must be set,
 * because Update writes to each of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextDisplay : MonoBehaviour {

	// ジャイロセンサー
	private Quaternion gyro;

	// 加速度センサー
	private Vector3 acceleration;

	// ローパス加速度
	private Vector3 lpfAccel;
			
	public Text accelValueText;
	public Text gyroValueText;
	public Text sitUpCountText;
	public Text sitUpStatusText;
	public Text fpsDispText;

	// ジャイロセンサーの出力値（X軸）
	private float gyroAngleX;

	// ジャイロセンサーの出力値（Y軸）
	private float gyroAngleY;

	// ジャイロセンサーの出力値（Z軸）
	private float gyroAngleZ;

	// 加速度センサーの出力値（X軸）
	private float accelValueX;

	// 加速度センサーの出力値（Y軸）
	private float accelValueY;

	// 加速度センサーの出力値（Z軸）
	private float accelValueZ;
	
	// 腹筋回数
	public int sitUpCount;

	// 次の行動
	private string sitUpStatus;

	// カウントアップフラグ
	private bool countUpFlag = true;

	// 起床直後？きたえるを押した直後判定用
	private bool firstBoot = true;
	
	// FPS関連（FPSはFrames Per Second（フレーム毎秒）の略で、1秒間に何回画面を描画できたかを表す数値。
	private int frameCount;
	/// <summary>
	/// Frame count that was last shown, so the FPS text is only rewritten when the count changes.
	/// </summary>
	private int oldFrame;
	private float time;

	// Use this for initialization
	void Start () {
		sitUpStatus = "DOWN!";
	}
	
	// Update is called once per frame
	void Update () {

		// 加速度を取得
		acceleration = UtilDeviceDetection.calcAcceleration();

		// ジャイロセンサー
		gyro = UtilDeviceDetection.calcGyro();

		// 加速度
		accelValueX = acceleration.x;
		accelValueY = acceleration.y;
		accelValueZ = acceleration.z;

		// ジャイロセンサー
		gyroAngleX = gyro.eulerAngles.x;
		gyroAngleY = gyro.eulerAngles.y;
		gyroAngleZ = gyro.eulerAngles.z;
		
		// カウントダウン！（仰向けの状態から上体起こす）
		if(countUpFlag == true){
			// A count happens only while countUpFlag is true. The flag then stays false until Z
			// rises to 0.55 or more in the DOWN! state, so each full cycle adds one.
			if(accelValueY <= 0.7 && accelValueZ <= -0.4){
				sitUpStatus = "DOWN!";
				sitUpCount++;
				// The first crossing after the component starts sets the count to 0 instead of
				// adding one.
				if(firstBoot == true){
					sitUpCount = 0;
					firstBoot = false;
				}
				countUpFlag = false;
			}
		}
		
		// カウントアップ！（上体から仰向けの状態に戻す）
		if(sitUpStatus == "DOWN!"){
			// This check runs in the same frame as a count. It cannot fire then, because a count
			// needs Z of -0.4 or less.
			if(accelValueZ >= 0.55){
				sitUpStatus = "UP!";
				countUpFlag = true;
			}
		}

		// FPS計測
		frameCount++;
		time += Time.deltaTime;
		// The shown value is the number of frames counted over a window of at least one second.
		// Resetting time to 0 drops any overshoot past one second.
		if(time >= 1){
			if(oldFrame != frameCount){
				fpsDispText.text = "Fps:" + frameCount;
				oldFrame = frameCount;
			}
			frameCount = 0;
			time = 0;
		}

		// テキスト内容を更新
		accelValueText.text = "accel-X：" + accelValueX + "\naccel-Y：" + accelValueY + "\naccel-Z：" + accelValueZ;
		gyroValueText.text = "gyro-X：" + gyroAngleX + "\ngyro-Y：" + gyroAngleY + "\ngyro-Z：" + gyroAngleZ;
		sitUpCountText.text = "SITUP COUNT：" + sitUpCount;
		sitUpStatusText.text = "NEXT ACTION：" + sitUpStatus;
	}
}
