/*
 * Sends a character to points through its NavMeshAgent and, each frame, feeds the agent's speed
 * into the animator's Speed parameter, whose hash is computed once.
 */
using UnityEngine;
using UnityEngine.AI;

namespace WELVAZA
{
	public class CharacterMovementController : MonoBehaviour
	{
		public Animator animationController;
		public NavMeshAgent agent;

		internal static readonly int ANIM_SPEED = Animator.StringToHash("Speed");

		void Start ()
		{
			if (!agent)
				Debug.LogError ("No NavMeshAgent on Character!");
		}

		public void MoveTo (Vector3 position)
		{
			if (agent)
				agent.destination = position;
		}

		void Update ()
		{
			if (animationController != null && agent)
				animationController.SetFloat (ANIM_SPEED, agent.velocity.magnitude);
		}
	}
}
