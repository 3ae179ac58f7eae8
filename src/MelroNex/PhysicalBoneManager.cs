using System.Collections.Generic;
using UnityEngine;

/// Update the physics and apply the animations for all the bones.
namespace MelroNex
{
	public class PhysicalBoneManager : MonoBehaviour
	{
		public List<PhysicalBone> boneRoots = new List<PhysicalBone>();
		float time = 0;
		float dt;
		public Vector3 force = Vector3.zero;
		public Vector3 randomForce = Vector3.zero;
        public RangeAttribute attibute;
		public bool receiveWind = true;
        public float windZoneScale = 1;
		public List<PhysicalBoneCollider> globalColliders = new List<PhysicalBoneCollider>();
		public int solveRate = 60; //how many times are the constraints of the physics simulation done per second
		
		void Start () {
			time = 0;
		}
		
		/// <summary>
		/// Colliders are refreshed first, so bones step against their positions for this frame.
		/// </summary>
		void LateUpdate () {
			dt = 1f / solveRate;
			
			for(int i = 0; i < globalColliders.Count; ++i){
				PhysicalBoneCollider collider = globalColliders[i];
				if( collider && collider.isActiveAndEnabled )
					collider.DoUpdate();
			}
			
			time += Time.deltaTime;
			
			int iterations = 0;
			// Fixed-step accumulator. With solveRate 60, dt is about 0.0167, so a 0.05 s frame
			// gives 3 iterations and the remainder carries over. Iterations are not capped.
			while (time >= dt)
			{
				iterations++;
				time -= dt;
			}
			if (iterations > 0)
			{	
				// One random fraction is drawn per frame and shared by every root and every
				// iteration.
				Vector3 f = force + Vector3.Lerp(Vector3.zero, randomForce, Random.Range(0f, 1f));
				if(receiveWind){
					f += getWindZoneForce() * windZoneScale;
				}
				for(int i = 0; i < boneRoots.Count; ++i){
					PhysicalBone root = boneRoots[i];
					if(root != null && root.isActiveAndEnabled == true)
						root.DoUpdate(f, globalColliders, iterations, transform.position, dt);
				}
			}
			else
			{
				// When no step is due, bones are posed with time / dt, a fraction in [0, 1) of
				// the following step.
				for(int i = 0; i < boneRoots.Count; ++i){
					PhysicalBone root = boneRoots[i];
					if(root != null && root.isActiveAndEnabled == true)
						root.DoSimpleUpdate(transform.position, time / dt);
				}
			}
		}
		
		public void addBoneRoot(PhysicalBone bone){
			boneRoots.Add(bone);
		}
		
		public void removeBoneRoot(PhysicalBone bone){
			boneRoots.Remove(bone);
		}
		
         /// Add a collider, including all the bones.
		public void addGlobalCollider(PhysicalBoneCollider collider){
			globalColliders.Add(collider);
		}
		
		public void removeGlobalCollider(PhysicalBoneCollider collider){
			globalColliders.Remove(collider);
		}

		Vector3 getWindZoneForce(){
			// Searches the scene on every frame that has a step.
			PhysicalBoneWindZone[] zone = FindObjectsOfType<PhysicalBoneWindZone>();
			if(zone.Length == 0 ) return Vector3.zero;

			Vector3 f = Vector3.zero;
			for(int i = 0; i < zone.Length; ++i){
				PhysicalBoneWindZone z = zone[i];
				if(z.isActiveAndEnabled) f += z.getWindForce(transform);
			}

			return f;
		}
	}
}
