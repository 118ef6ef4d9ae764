using UnityEngine;
using UnityEngine.UI;

namespace kittyswipe
{
	/// <summary>
	/// The cats idling at the lobby's locations. Tapping a cat plays its tap animation; the
	/// animation's events (CatAnimationEvents) turn its tap button back on and return it to idle.
	/// The cats hide while a lure or a shop window covers the lobby.
	/// </summary>
	public class LobbyCatAnimations : MonoBehaviour
	{
		public static LobbyCatAnimations instance;

		/// <summary>The cat at each location: its root object, whose child holds the Animator.</summary>
		public GameObject[] goCats;
		/// <summary>Which cat stands at each location.</summary>
		public CAT[] catTypes;
		/// <summary>The tap button over each location.</summary>
		public Button[] btnTaps;

		private bool[] isHidden;

		void Awake()
		{
			instance = this;
			isHidden = new bool[goCats.Length];
		}

		/// <summary>A location's tap button: plays that cat's tap animation.</summary>
		public void OnClickCat(int index)
		{
			if (index < 0 || index >= goCats.Length || !goCats[index].activeInHierarchy)
			{
				return;
			}
			TapButtonActivation(false, index);
			Animator animator = goCats[index].GetComponentInChildren<Animator>();
			if (animator != null)
			{
				animator.Play("tap");
			}
		}

		public void DeactivateCats()
		{
			for (int i = 0; i < goCats.Length; i++)
			{
				if (goCats[i].activeSelf)
				{
					goCats[i].SetActive(false);
					isHidden[i] = true;
				}
				TapButtonActivation(false, i);
			}
		}

		public void ReactivateCats()
		{
			for (int i = 0; i < goCats.Length; i++)
			{
				if (isHidden[i])
				{
					goCats[i].SetActive(true);
					isHidden[i] = false;
					ToIdle(goCats[i]);
				}
				TapButtonActivation(true, i);
			}
		}

		/// <summary>Turns a location's tap button on or off; an index of no location does nothing.</summary>
		public void TapButtonActivation(bool state, int index)
		{
			if (index >= 0 && index < btnTaps.Length && btnTaps[index] != null)
			{
				btnTaps[index].enabled = state;
			}
		}

		/// <summary>The location of that cat, or -1 when it is not in the lobby.</summary>
		public int SearchForLocationIndex(CAT cat)
		{
			for (int i = 0; i < catTypes.Length; i++)
			{
				if (catTypes[i] == cat)
				{
					return i;
				}
			}
			return -1;
		}

		public void ToIdle(GameObject goCat)
		{
			Animator animator = goCat.GetComponentInChildren<Animator>();
			if (animator != null)
			{
				animator.Play("idle");
			}
		}

		/// <summary>Draws every sprite of the object and its children at that sorting order.</summary>
		public static void ChangeOrderLayer(GameObject go, int order)
		{
			SpriteRenderer[] renderers = go.GetComponentsInChildren<SpriteRenderer>(true);
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].sortingOrder = order;
			}
		}
	}
}
