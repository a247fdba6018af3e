// Stand-ins for animation add-ons (FinalIK solvers, spring bones, Reaktion camera jitter): plain
// components that keep their settings; there is no IK, spring or noise simulation.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
	public class IKSolverLookAt
	{
		public float IKPositionWeight;
	}

	public class IKSolverFullBodyBiped
	{
		public int iterations;
	}

	public class LookAtIK : MonoBehaviour
	{
		public IKSolverLookAt solver = new IKSolverLookAt();
	}

	public class FullBodyBipedIK : MonoBehaviour
	{
		public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();
	}

	public class GrounderFBBIK : MonoBehaviour
	{
	}
}

/// <summary>A bone that would swing with its parent (no simulation here).</summary>
public class SpringBone : MonoBehaviour
{
	/// <summary>The scale the character is shown at, kept for the spring's lengths.</summary>
	public Vector3 scale = Vector3.one;

	public void UpdateSpring()
	{
	}

	public void UpdateScale(Vector3 scale)
	{
		this.scale = scale;
	}
}

namespace Reaktion
{
	/// <summary>Camera shake settings (no noise is applied here).</summary>
	public class JitterMotion : MonoBehaviour
	{
		public float positionFrequency;
		public float rotationFrequency;
		public float positionAmount;
		public float rotationAmount;
		public float shakeDecay;
		public float coefShakeIntensity;
		public bool damageShake;
		public bool hitZoom;
	}
}
