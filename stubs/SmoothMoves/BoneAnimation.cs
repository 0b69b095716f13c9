// Stand-in for SmoothMoves.BoneAnimation (the SmoothMoves bone-animation renderer): records the clips played; user triggers fire only when raised.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	public class BoneAnimation : MonoBehaviour
	{
		// Test hook: the clips asked for, in order (the last one is playing).
		public readonly List<string> playedClips = new List<string>();
		UserTriggerDelegate userTriggerDelegates;

		public bool Play(string animationName)
		{
			playedClips.Add(animationName);
			return true;
		}

		public void RegisterUserTriggerDelegate(UserTriggerDelegate userTriggerDelegate)
		{
			userTriggerDelegates += userTriggerDelegate;
		}

		public void UnregisterUserTriggerDelegate(UserTriggerDelegate userTriggerDelegate)
		{
			userTriggerDelegates -= userTriggerDelegate;
		}

		// Test/host hook: a user trigger with this tag fires, as if the playing clip reached it.
		public void RaiseUserTrigger(string tag)
		{
			if (userTriggerDelegates != null)
				userTriggerDelegates(new UserTriggerEvent { tag = tag });
		}
	}
}
