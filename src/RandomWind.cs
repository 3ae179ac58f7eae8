/*
 * Every frame, gives each SpringBone listed by the SpringManager on this object the same force: a
 * small Perlin-noise push along X while the on-screen Wind! toggle is on, and zero otherwise.
 */
using UnityEngine;

public class RandomWind : MonoBehaviour
{
		SpringBone[] springBones; //SpringBoneの配列

		bool isChecked = true;

		//初期設定
		void Start ()
		{
				//coreを持っているオブジェクトから取得する
				springBones = GetComponent<SpringManager> ().springBones;
		}

		void Update ()
		{
				//力の初期化
				Vector3 force = Vector3.zero;
				if (isChecked) {
						//Perlinnoise
						force = new Vector3 (Mathf.PerlinNoise (Time.time, 0) * 0.005f, 0, 0);
				}
				for (int i = 0; i < springBones.Length; i++) {
						//設定した力をspringboneに渡す
						springBones [i].springForce = force;
				}
		}

		//UI
		void OnGUI ()
		{
				// ()内が表示される領域の大きさ
				Rect rect = new Rect (10, 10, 400, 30);

				//setting
				isChecked = GUI.Toggle (rect, isChecked, "Wind!");
		}
}
