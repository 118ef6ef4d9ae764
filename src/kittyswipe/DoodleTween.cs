using UnityEngine;

namespace kittyswipe
{
	/// <summary>
	/// The doodle look of a card's icon: while enabled, the icon wobbles side to side and pulses
	/// as if drawn by hand. The card prefab holds it disabled; Card.ChangeToDoodle enables it.
	/// Disabling it puts the icon back as it was.
	/// </summary>
	public class DoodleTween : MonoBehaviour
	{
		/// <summary>Degrees the icon leans each way.</summary>
		public float fltAngle = 8f;
		/// <summary>How much larger the icon grows at the top of a pulse (0.1 is 10%).</summary>
		public float fltPulse = 0.08f;
		/// <summary>Wobbles per second.</summary>
		public float fltSpeed = 2f;

		private Vector3 baseScale;
		private Quaternion baseRotation;
		private float fltStartTime;
		private bool isWobbling;

		void OnEnable()
		{
			baseScale = transform.localScale;
			baseRotation = transform.localRotation;
			fltStartTime = Time.time;
			isWobbling = true;
		}

		void Update()
		{
			float phase = (Time.time - fltStartTime) * fltSpeed * 2f * Mathf.PI;
			transform.localRotation = baseRotation * Quaternion.Euler(0f, 0f, Mathf.Sin(phase) * fltAngle);
			transform.localScale = baseScale * (1f + Mathf.Abs(Mathf.Sin(phase)) * fltPulse);
		}

		void OnDisable()
		{
			if (!isWobbling)
			{
				return;
			}
			isWobbling = false;
			transform.localRotation = baseRotation;
			transform.localScale = baseScale;
		}
	}
}
