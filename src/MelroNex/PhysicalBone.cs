using System.Collections.Generic;
using UnityEngine;

/// The root of a chain of physical bones: its transform, then each bone's first child.
namespace MelroNex
{
	public class PhysicalBone : MonoBehaviour
	{
		public float stiffness = 0.05f;		//animated pose pull
		public float damping = 0.1f;		//velocity loss per step
		public float radius = 0.02f;		//particle radius against the colliders

		Transform[] bones;
		Quaternion[] restRotations;
		float[] lengths;
		Vector3[] positions;
		Vector3[] prevPositions;
		Vector3[] stepFrom;
		Vector3 managerPosition;
		bool ready = false;

		void Setup(Vector3 managerPos)
		{
			List<Transform> chain = new List<Transform>();
			// The chain follows only the first child at each level.
			for(Transform t = transform; t != null; t = t.childCount > 0 ? t.GetChild(0) : null){
				chain.Add(t);
			}
			bones = chain.ToArray();
			restRotations = new Quaternion[bones.Length];
			lengths = new float[bones.Length];
			positions = new Vector3[bones.Length];
			for(int i = 0; i < bones.Length; ++i){
				restRotations[i] = bones[i].localRotation;
				positions[i] = bones[i].position;
				// lengths[0] stays 0, since the first bone has no parent particle.
				if(i > 0) lengths[i] = Vector3.Distance(bones[i - 1].position, bones[i].position);
			}
			// Equal previous positions give zero starting velocity.
			prevPositions = (Vector3[])positions.Clone();
			stepFrom = (Vector3[])positions.Clone();
			managerPosition = managerPos;
			ready = true;
		}

		/// Steps the particles iterations times by dt, then turns the bones toward them.
		public void DoUpdate(Vector3 force, List<PhysicalBoneCollider> colliders, int iterations, Vector3 managerPos, float dt)
		{
			// Setup runs on the first update, so the pose at that moment becomes the rest pose.
			if(!ready) Setup(managerPos);

			// The manager's movement carries the particles along.
			Vector3 carry = managerPos - managerPosition;
			// Particle 0 is skipped because each step pins it to the animated root.
			managerPosition = managerPos;
			for(int i = 1; i < positions.Length; ++i){
				positions[i] += carry;
				prevPositions[i] += carry;
			}

			Vector3[] animated = AnimatedPose();
			for(int n = 0; n < iterations; ++n){
				// The state before the last iteration is kept for DoSimpleUpdate to interpolate
				// from.
				stepFrom = (Vector3[])positions.Clone();
				positions[0] = animated[0];
				for(int i = 1; i < positions.Length; ++i){
					// This is Verlet integration. A damping of 0.1 keeps 90% of the last step's
					// motion.
					Vector3 velocity = (positions[i] - prevPositions[i]) * (1f - damping);
					prevPositions[i] = positions[i];
					// For example, a force of 9.8 at dt 1/60 adds about 0.0027 per step.
					positions[i] += velocity + force * dt * dt + (animated[i] - positions[i]) * stiffness;

					// The length and the colliders are solved in turn a few times.
					for(int k = 0; k < 3; ++k){
						// Length and collisions are solved in turn three times. A final KeepLength
						// leaves the length exact even if a collider last pushed the particle.
						positions[i] = KeepLength(i);
						for(int c = 0; c < colliders.Count; ++c){
							if(colliders[c] != null && colliders[c].enabled && colliders[c].collider != null){
								positions[i] = PushOut(colliders[c], positions[i]);
							}
						}
					}
					positions[i] = KeepLength(i);
				}
			}
			Pose(positions);
		}

		/// Places the bones between the last two steps by the fraction t, without stepping.
		public void DoSimpleUpdate(Vector3 managerPos, float t)
		{
			if(!ready) Setup(managerPos);

			Vector3 carry = managerPos - managerPosition;
			Vector3[] between = new Vector3[positions.Length];
			for(int i = 0; i < positions.Length; ++i){
				// The manager's movement since the last full step is added without being stored.
				between[i] = Vector3.Lerp(stepFrom[i], positions[i], t) + carry;
			}
			AnimatedPose();
			Pose(between);
		}

		// Restores the animated pose and gives where it puts each bone.
		Vector3[] AnimatedPose()
		{
			Vector3[] pose = new Vector3[bones.Length];
			for(int i = 0; i < bones.Length; ++i){
				// Pose turns the bones every call, so the rest rotations are restored before
				// positions are read.
				bones[i].localRotation = restRotations[i];
			}
			for(int i = 0; i < bones.Length; ++i){
				pose[i] = bones[i].position;
			}
			return pose;
		}

		// Turns each bone so that its child points at the child's particle.
		void Pose(Vector3[] targets)
		{
			// Bones are turned parent first, and each turn moves the children, so "from" is read
			// fresh for every bone.
			for(int i = 0; i < bones.Length - 1; ++i){
				Vector3 from = bones[i + 1].position - bones[i].position;
				Vector3 to = targets[i + 1] - bones[i].position;
				bones[i].rotation = Quaternion.FromToRotation(from, to) * bones[i].rotation;
			}
		}

		Vector3 KeepLength(int i)
		{
			Vector3 dir = positions[i] - positions[i - 1];
			// Coincident particles fall back to the bones' own direction, so normalizing never
			// yields zero.
			if(dir == Vector3.zero) dir = bones[i].position - bones[i - 1].position;
			return positions[i - 1] + dir.normalized * lengths[i];
		}

		// Moves a point out of the collider's shape as its DoUpdate prepared it.
		Vector3 PushOut(PhysicalBoneCollider c, Vector3 p)
		{
			switch(c.colliderType){
			case PhysicalBoneCollider.ColliderTypes.Sphere:
				return OutOfSphere(c.position, c.radius + radius, p);

			case PhysicalBoneCollider.ColliderTypes.Capsule:
				Vector3 axis = c.GetCylinderAxisRotation() * Vector3.forward;
				// The point is clamped to the capsule's segment, which gives the nearest point on
				// its axis.
				float along = Mathf.Clamp(Vector3.Dot(p - c.position, axis), -c.length / 2, c.length / 2);
				return OutOfSphere(c.position + axis * along, c.radius + radius, p);

			case PhysicalBoneCollider.ColliderTypes.Box:
				Vector3 local = c.transformInverse(p);
				Vector3 reach = c.halfSize + Vector3.one * radius;
				Vector3 depth = new Vector3(reach.x - Mathf.Abs(local.x), reach.y - Mathf.Abs(local.y), reach.z - Mathf.Abs(local.z));
				if(depth.x <= 0 || depth.y <= 0 || depth.z <= 0) return p;
				// The box pushes out along the axis of least penetration.
				if(depth.x <= depth.y && depth.x <= depth.z) local.x = Mathf.Sign(local.x) * reach.x;
				else if(depth.y <= depth.z) local.y = Mathf.Sign(local.y) * reach.y;
				else local.z = Mathf.Sign(local.z) * reach.z;
				return c.transform(local);

			case PhysicalBoneCollider.ColliderTypes.Terrain:
				// Terrain acts as a flat floor at the collider's height and only lifts the point.
				if(p.y < c.position.y + radius) p.y = c.position.y + radius;
				return p;
			}
			return p;
		}

		static Vector3 OutOfSphere(Vector3 center, float reach, Vector3 p)
		{
			Vector3 away = p - center;
			if(away.magnitude >= reach) return p;
			// A point exactly at the centre is pushed straight up.
			if(away == Vector3.zero) away = Vector3.up;
			return center + away.normalized * reach;
		}
	}
}
