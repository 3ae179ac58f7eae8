/*
 * Mirrors a Sphere, Capsule, Box or Terrain collider on the same object as a world-space shape for
 * the physical bone simulation. Start finds the collider, records its kind and throws for any
 * other collider type. DoUpdate recomputes the world center, axis rotation, scaled radius, capsule
 * segment length, box extents and the reach value PERadius; PhysicalBoneManager calls it each
 * LateUpdate for every active collider in its global list. The transform pair converts points
 * between world space and the collider's rotated frame, using the rotation from the latest
 * DoUpdate.
 */
using UnityEngine;

namespace MelroNex
{
	/// It make the object as the collider for physical bone.
	[ExecuteInEditMode]
	public class PhysicalBoneCollider : MonoBehaviour
	{
		public enum ColliderTypes{
			Sphere,
			Capsule,
			Box,
			Terrain
		}

		[HideInInspector]
		public Collider collider;
		[HideInInspector]
		public PhysicMaterial material;
		[HideInInspector]
		public ColliderTypes colliderType;
		/// <summary>
		/// Collider center; after DoUpdate it is multiplied per axis by the lossy scale, so only
		/// rotation is left to apply.
		/// </summary>
		[HideInInspector]
		public Vector3 Offset;
		/// <summary>
		/// World-space center from the latest DoUpdate; for a terrain it is the transform's own
		/// position.
		/// </summary>
		[HideInInspector]
		public Vector3 position;
		[HideInInspector]
		public float radius = 0.1f;
		[HideInInspector]
		public float length = 1;
		/// <summary>
		/// Set only for boxes: half of the scaled box diagonal.
		/// </summary>
		[HideInInspector]
		public float maxLength;
		[HideInInspector]
		public Vector3 size;
		[HideInInspector]
		public Vector3 halfSize;
		/// <summary>
		/// A field of this class that hides the inherited Behaviour.enabled, so clearing it stops
		/// DoUpdate but changes neither Unity's enabled state nor isActiveAndEnabled.
		/// </summary>
		[HideInInspector]
		public bool enabled = true;
		

		/// <summary>
		/// Maps the shape's local frame to world; starts as identity and the sphere branch never
		/// changes it.
		/// </summary>
		Quaternion rotation = Quaternion.identity;
		
		Vector3 scale = Vector3.one;
		
		Vector3 prevPosition;
		Quaternion prevRotation;
		Vector3 prevScale;

		SphereCollider sphCollider;
		CapsuleCollider capCollider;
		[HideInInspector]
		public TerrainCollider terCollider;
		[HideInInspector]
		public BoxCollider boxCollider;

		[HideInInspector]
			public float PERadius;//Physics engine radius    

		void Start ()
		{
			collider = GetComponent<Collider>();

			// With no collider, Start leaves every value at its default and DoUpdate returns at
			// once.
			if(collider == null) return;

			material = collider.material;

			// Exact type comparison; any other collider, such as a MeshCollider, reaches the final
			// branch.
			if(collider.GetType () == typeof(SphereCollider)){
				colliderType = ColliderTypes.Sphere;
				sphCollider = (SphereCollider)collider;
				radius = sphCollider.radius;
				Offset = sphCollider.center;

			}else if(collider.GetType () == typeof(CapsuleCollider)){
				colliderType = ColliderTypes.Capsule;
				capCollider = (CapsuleCollider)collider;
				radius = capCollider.radius;
				Offset = capCollider.center;
			
			}else if(collider.GetType () == typeof(TerrainCollider)){
				colliderType = ColliderTypes.Terrain;
				terCollider = (TerrainCollider)collider;

			}else if(collider.GetType () == typeof(BoxCollider)){
				colliderType = ColliderTypes.Box;
				boxCollider = (BoxCollider)collider;

			}else{
                // The flag is cleared before throwing so that DoUpdate stays inert for this
                // object.
                enabled = false;
				throw new UnityEngine.UnityException("The bone collider just can use SphereCollider, CapsuleCollider, BoxCollider and TerrainCollider :" + gameObject.name);
			}
		}
		public void DoUpdate(){
            if (!enabled || collider == null)
            {
                return;
            }

            // Absolute values keep mirrored (negative) scale from giving negative radii and sizes;
            // the Offset scaling below keeps the signed scale, because TransformDirection applies
            // rotation only.
            scale = collider.transform.lossyScale;
            scale.x = Mathf.Abs(scale.x);
            scale.y = Mathf.Abs(scale.y);
            scale.z = Mathf.Abs(scale.z);

            if (collider.GetType() == typeof(CapsuleCollider))
            {
                colliderType = ColliderTypes.Capsule;
                capCollider = (CapsuleCollider)collider;
                Offset = capCollider.center;
                Offset.x *= collider.transform.lossyScale.x;
                Offset.y *= collider.transform.lossyScale.y;
                Offset.z *= collider.transform.lossyScale.z;
                radius = capCollider.radius;
                length = capCollider.height;
                prevPosition = position;
                position = collider.transform.position + collider.transform.TransformDirection(Offset);
                // Direction 0, 1 or 2 is the local X, Y or Z axis. LookRotation turns local
                // forward onto that axis, the radius takes the larger cross-axis scale, and length
                // becomes the segment between the cap centers. Example: height 1, radius 0.1,
                // direction 1 and scale (1, 2, 1) give radius 0.1 and length 1 × 2 − 0.2 = 1.8.
                switch (capCollider.direction)
                {
                    case 0:
                        rotation = Quaternion.LookRotation(Vector3.right);
                        radius *= Mathf.Max(scale.y, scale.z);
                        length = length * scale.x - radius * 2;
                        break;
                    case 1:
                        rotation = Quaternion.LookRotation(Vector3.up);
                        radius *= Mathf.Max(scale.x, scale.z);
                        length = length * scale.y - radius * 2;
                        break;
                    case 2:
                        rotation = Quaternion.LookRotation(Vector3.forward);
                        radius *= Mathf.Max(scale.y, scale.x);
                        length = length * scale.z - radius * 2;
                        break;
                    default:
                        { rotation = Quaternion.identity; }
                        break;
                }
                // A capsule with a height below twice its radius acts as a sphere with zero
                // length.
                length = length < 0 ? 0 : length;
                rotation = collider.transform.rotation * rotation;
                // The segment ends lie length/2 from the center, so length + radius reaches every
                // point of the capsule.
                PERadius = length + radius;
            }
            else if (collider.GetType() == typeof(SphereCollider))
            {
                
                colliderType = ColliderTypes.Sphere;
                sphCollider = (SphereCollider)collider;
                Offset = sphCollider.center;
                Offset.x *= collider.transform.lossyScale.x;
                Offset.y *= collider.transform.lossyScale.y;
                Offset.z *= collider.transform.lossyScale.z;
                // Example: radius 0.5 with scale (1, 3, 2) gives 1.5, so the sphere covers the
                // largest axis of a non-uniform scale.
                radius = sphCollider.radius * Mathf.Max(new float[]{scale.x, scale.y, scale.z});
                prevPosition = position;
                position = collider.transform.position + collider.transform.TransformDirection(Offset);
                PERadius = radius;
            }
            
            else if (collider.GetType() == typeof(BoxCollider))
            {
                colliderType = ColliderTypes.Box;
                boxCollider = (BoxCollider)collider;
                Offset = boxCollider.center;
                Offset.x *= collider.transform.lossyScale.x;
                Offset.y *= collider.transform.lossyScale.y;
                Offset.z *= collider.transform.lossyScale.z;
                size = boxCollider.size;
                size.x *= scale.x;
                size.y *= scale.y;
                size.z *= scale.z;
                halfSize = size / 2;
                // Equal to halfSize.magnitude; a 2 × 2 × 1 box has diagonal 3, giving 1.5.
                maxLength = Mathf.Sqrt(size.x * size.x + size.y * size.y + size.z * size.z) / 2;
                prevPosition = position;
                position = collider.transform.position + collider.transform.TransformDirection(Offset);
                // The box's axes are the object's own axes, so no axis turn is added.
                rotation = collider.transform.rotation;
                PERadius = halfSize.magnitude;
            }
            else if (collider.GetType() == typeof(TerrainCollider))
            {
                colliderType = ColliderTypes.Terrain;
                terCollider = (TerrainCollider)collider;
                position = collider.transform.position;
                // The diagonal of the terrain data size covers the whole terrain measured from its
                // origin corner.
                PERadius = terCollider.terrainData.size.magnitude;
            }
            prevRotation = collider.transform.rotation;
            prevScale = collider.transform.lossyScale;

        }
        /// <summary>
        /// For capsules it turns local forward onto the axis, and for boxes it is the object
        /// rotation. For spheres it is the last value set, which stays identity unless the collider
        /// type changed.
        /// </summary>
        public Quaternion GetCylinderAxisRotation(){
            return rotation;
        }
        
        /// <summary>
        /// Moves a world point into the shape's frame, centered on the offset center; scale is not
        /// removed. It uses the live transform position together with the rotation cached by
        /// DoUpdate.
        /// </summary>
        public Vector3 transformInverse(Vector3 point){
            return Quaternion.Inverse(rotation) * (point - collider.transform.position - collider.transform.TransformDirection(Offset));
        }

        /// <summary>
        /// Inverse of transformInverse: a point in the shape's frame is rotated and then moved to
        /// the offset center in world space.
        /// </summary>
        public Vector3 transform(Vector3 point){
            return rotation * point + collider.transform.position + collider.transform.TransformDirection(Offset);
        }
		
	
	}
}
