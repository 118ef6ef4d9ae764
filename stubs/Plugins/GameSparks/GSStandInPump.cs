// Stand-in of the GameSparks SDK's Unity-side component (the object that runs the SDK's updates on the main thread):
// created on first use on a kept GameObject "GameSparks", it delivers the in-process server's queued replies in
// Update, one frame or more after each request was sent.
using UnityEngine;

namespace GameSparks
{
	public class GSStandInPump : MonoBehaviour
	{
		void Update() {
			GSStandIn.Deliver();
		}
	}
}
