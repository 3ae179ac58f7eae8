/*
 * Produces wind for the physical bones. Update refreshes the settings from a Unity WindZone on the
 * same object when one exists, then recomputes a scalar strength from two randomly eased signals.
 * getWindForce turns that strength into a vector for a target, and PhysicalBoneManager sums it
 * over every active zone.
 */
using UnityEngine;

/// Applying the wind to the physics simulation.
namespace MelroNex
{
	[ExecuteInEditMode]
	public class PhysicalBoneWindZone : MonoBehaviour {	

		public bool useUnityWindZone = true;
		public WindZone windZone;
		public WindZoneMode windMode;
		public float windMain = 1;
		public float windTurbulence = 1;
		public float windPulseFrequency = 0.5f;
		public float windPulseMagnitude = 0.01f;
		public float radius = 20;

		float forceTimer1 = 0;
		float forceTimer2 = 0;
		float forceTime1 = 1f;		
		float forceTime2 = 0.1f;
		
		float prevRand1;
		float prevRand2;
		float rand1;
		float rand2;
		
		float windForce;

		void Start () {
			windZone = gameObject.GetComponent<WindZone>();
			
			// Without a WindZone, the public fields set in the Inspector are used as they stand.
			if(windZone == null){
				useUnityWindZone = false;
			}

			rand1 = Random.Range(0f, 0.8f);
			rand2 = Random.Range(0f, 1f);
		}
        
		void Update () {
			if(useUnityWindZone && windZone != null){
				windMode = windZone.mode;
				windMain = windZone.windMain;
			    windTurbulence = windZone.windTurbulence;
				windPulseFrequency = windZone.windPulseFrequency;
				windPulseMagnitude = windZone.windPulseMagnitude;
				radius = windZone.radius;
			}

			float r1 = 0, r2 = 0;

			forceTimer1 += Time.deltaTime;
			forceTimer2 += Time.deltaTime;
			
			// r1 eases from the last random value to a new one over 1 s. The +0.2 keeps the main
			// wind between 0.2 and 1.0.
			if(forceTimer1 < forceTime1){
				r1 = Mathf.Lerp(prevRand1, rand1, (forceTimer1 / forceTime1)) + 0.2f;
			}else{
				r1 = rand1 + 0.2f;
				
				prevRand1 = rand1;
				rand1 = Random.Range(0f, 0.8f);
				forceTimer1 = 0;
			}

			// The pulse period is forceTime2 / windPulseFrequency; for example, 0.1 / 0.5 gives
			// 0.2 s.
			if(forceTimer2 < (forceTime2 / windPulseFrequency)){
				r2 = Mathf.Lerp(prevRand2, rand2, (forceTimer2 / (forceTime2 / windPulseFrequency)));
			}else{
				r2 = rand2;
				prevRand2 = rand2;
				rand2 = Random.Range(0f, 1f);
				forceTimer2 = 0;
			}
			// Example: r1 = 0.5 with windMain 1 gives 5, and r2 = 1 with turbulence 1 and pulse
			// magnitude 0.01 adds 0.2.
			windForce = r1 * r1 * windMain * 20 + r2*r2*r2 * windMain * windTurbulence * 20 * windPulseMagnitude;
			
		}

		public Vector3 getWindForce(Transform target){
			if(windMode == WindZoneMode.Directional){
				return transform.forward * windForce;
			}else{
				float dist = Vector3.Distance(transform.position, target.position);
				if(dist > radius) return Vector3.zero;

				Vector3 dir = (target.position - transform.position).normalized;
				// Pushes away from the zone and falls linearly to zero at radius; at a distance of
				// 5 with radius 20 it keeps 75 %.
				return dir * windForce * (1f - dist / radius);
			}
		}
	}
}
