using UnityEngine;

//Segmentクラスは曲がる部分の設定
[System.Serializable]
public class BendingSegment
{
		public Transform firstTransform; 	//	ボーンの始点
		public Transform lastTransform;  	//ボーンの終点
		public  float bendingMultiplier = 0.6f;		//曲がり具合
		/// <summary>
		/// All angles in this class are in degrees.
		/// </summary>
		public float maxAngleDifference = 30f;		//	Maximum angle difference from the resting position we want to allow.
	
		/// <summary>
		/// Left at 0 unless set in the inspector.
		/// </summary>
		public float thresholdAngleDifference;		

		public float maxBendingAngle = 80f;		//曲がることができる角度の割合
		public float responsiveness = 5f;
	
		/// <summary>
		/// Unity does not serialize internal fields, so these hold runtime state only and are not
		/// saved with the scene.
		/// </summary>
		internal float angleH;			//Support variables during Update
		internal float angleV;
	
		internal Vector3 dirUp;		//上向きベクトル
		internal Vector3 referenceLookDir;	//Starting direction of bone (Vector between start and end)
		internal Vector3 referenceUpDir;	//Starting direction of Y axis of bone
		internal int chainLength;		//Number of bones between firstTransform and lastTransform
		internal Quaternion[] origRotations;		//Original rotations of bones
}

//制御しないボーンの設定
[System.Serializable]
public class NonAffectedJoints
{
		public Transform joint;		//影響を受けないジョイント
		/// <summary>
		/// Fraction of the bending this joint receives.
		/// </summary>
		public float effect;		//影響を受ける割合
}
