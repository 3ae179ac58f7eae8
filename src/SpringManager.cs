/*
 * Each LateUpdate, calls UpdateSpring on every SpringBone in array order, after forces are set in
 * Update.
 */
using UnityEngine;

public class SpringManager : MonoBehaviour
{
		public SpringBone[] springBones; //SpringBoneの配列

		//attributeコンポーネント終了時に更新処理を行っている
		void LateUpdate ()
		{
				for (int i = 0; i < springBones.Length; i++) {
						//配列の要素だけ更新処理をしていく
						springBones [i].UpdateSpring ();
				}
		}
}
