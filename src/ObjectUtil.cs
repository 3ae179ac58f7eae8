/*
 * Instantiates a prefab under a parent. The three shorter AddChild overloads fill in defaults of
 * origin, no rotation and unit scale, then call the five-argument version. GetOrAddComponent
 * returns the existing component of a type, or adds one if none is present.
 */
using UnityEngine;

public static class ObjectUtil {
	// 親に子を追加するよ
	public static GameObject AddChild( GameObject parent, GameObject prefab ) {

		return AddChild( parent, prefab, Vector3.zero, Quaternion.identity, Vector3.one  );
	}
	
	public static GameObject AddChild( GameObject parent, GameObject prefab, Vector3 pos ) { 

		return AddChild( parent, prefab, pos, Quaternion.identity, Vector3.one  );
	}
	
	public static GameObject AddChild( GameObject parent, GameObject prefab, Vector3 pos, Quaternion rotation ) {

		return AddChild( parent, prefab, pos, rotation, Vector3.one  );
	}

	public static GameObject AddChild( GameObject parent, GameObject prefab, Vector3 pos, Quaternion rotation, Vector3 scale )
	{
		// The cast with "as" gives null if the clone is not a GameObject, and in that case null is
		// returned.
		GameObject objAdd = GameObject.Instantiate( prefab ) as GameObject;
	    
		if (objAdd != null)
	    {
			// 親の設定
			Transform transObj = objAdd.transform;
	        
			// With a null parent the clone stays at the scene root, so the local values set below
			// act as world values.
			if( parent != null ) {
				// SetParent keeps the world position here. The local position, rotation and scale
				// are set after parenting so that they end up relative to the parent. Only the
				// clone's own layer is copied from the parent, not the layers of its children.
				transObj.SetParent( parent.transform );
				objAdd.layer = parent.layer;
			}
	        
			// 位置情報の適用
			transObj.localPosition = pos;
	        
			// 回転情報の適用
			transObj.localRotation = rotation;
	        
			// スケール情報の適用
			transObj.localScale = scale;
	    }
	    
	    return objAdd;
	}

	public static T GetOrAddComponent<T>(GameObject obj) where T: Component
	{
		T component = obj.GetComponent<T>();
		if (component == null) {
			component = obj.AddComponent<T>();
		}

		return component;
	}
}
