/*
 * Moves the object in a horizontal circle of radius Mult around where it started, with TimeMult
 * setting how fast it goes round.
 */
using UnityEngine;

namespace Forge3D
{
	public class F3DTrailExample : MonoBehaviour
    {
		public float Mult;
		public float TimeMult;
		
		private Vector3 defaultPos;

		void Start()
		{
			this.defaultPos = transform.position;
		}

		void Update()
		{
			this.transform.position = defaultPos + new Vector3(Mathf.Sin(Time.time * TimeMult) * Mult, 0, Mathf.Cos(Time.time * TimeMult) * Mult);
		}
	}
}
