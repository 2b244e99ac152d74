/*
 * Sends a named message, carrying the sender, to a target's GameObject, only in play mode and when
 * both target and name are set.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
	[Serializable]
	public class EventCallback
	{
		public MonoBehaviour  Target;
		public string         MethodName = string.Empty;		

		// ---------------------------------------------------------------------
		public void Execute( UnityEngine.Object Sender = null )
		{
			// A missing receiver method is silently ignored.
			if (HasCallback() && Application.isPlaying)
				Target.gameObject.SendMessage( MethodName, Sender, SendMessageOptions.DontRequireReceiver);
		}
		
		// ---------------------------------------------------------------------
		public bool HasCallback()
		{
			return Target!=null && !string.IsNullOrEmpty(MethodName);
		}
	}
}
