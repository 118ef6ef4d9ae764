using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
	/// <summary>
	/// The first-run walkthrough: an arrow that points the new player through the lobby, the
	/// tutorial round and the first lure. It lives on across scene loads, so parts tells the lobby
	/// where the walkthrough stopped:
	/// 1 play button (lobby), 2 booster window's play (tutorial round), 3 recruit button (lobby),
	/// 4 lure button (recruitment), 5 done. The end saves ObscuredPrefs "tutorial" as 1, which
	/// turns the walkthrough and the tutorial round off for good.
	/// </summary>
	public class WalkthroughTutorial : MonoBehaviour
	{
		public static WalkthroughTutorial instance;

		public int parts;
		public GameObject goArrow;

		/// <summary>The arrow's local position and z angle for parts 1 to 4 (index 0 to 3).</summary>
		public Vector3[] arrowPositions = new Vector3[4];
		public float[] arrowAngles = new float[4];

		void Awake()
		{
			if (instance == null)
			{
				instance = this;
				DontDestroyOnLoad(gameObject);
				ArrowDeactivate();
			}
			else if (instance != this)
			{
				Destroy(gameObject);
			}
		}

		/// <summary>Part 1: the lobby's play button.</summary>
		public void StartWalkthrough()
		{
			parts = 1;
			ShowArrow(0);
		}

		/// <summary>Part 2: the play button of the tutorial round's booster window.</summary>
		public void Part2()
		{
			parts = 2;
			ShowArrow(1);
		}

		/// <summary>Part 3: back in the lobby, the recruit button.</summary>
		public void Part3()
		{
			parts = 3;
			ShowArrow(2);
		}

		/// <summary>Part 4: the lure button of the recruitment room.</summary>
		public void Part4()
		{
			parts = 4;
			ShowArrow(3);
		}

		/// <summary>Part 5: the first cat is lured and the walkthrough is over.</summary>
		public void Part5()
		{
			parts = 5;
			ArrowDeactivate();
			ObscuredPrefs.SetInt("tutorial", 1);
			ObscuredPrefs.Save();
		}

		public void ArrowDeactivate()
		{
			if (goArrow != null)
			{
				goArrow.SetActive(false);
			}
		}

		private void ShowArrow(int index)
		{
			goArrow.SetActive(true);
			if (index < arrowPositions.Length)
			{
				goArrow.transform.localPosition = arrowPositions[index];
			}
			goArrow.transform.localRotation = Quaternion.identity;
			if (index < arrowAngles.Length)
			{
				goArrow.transform.Rotate(new Vector3(0, 0, arrowAngles[index]));
			}
		}
	}
}
