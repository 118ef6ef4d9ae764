using UnityEngine;

namespace utilities
{
	/// <summary>
	/// Small helpers shared by the screens.
	/// </summary>
	public static class Utilities
	{
		/// <summary>True while the cat shop's window is open.</summary>
		public static bool isWindowOpen;

		/// <summary>
		/// Puts the object and all of its children on the named layer. An unknown layer name leaves
		/// them as they are.
		/// </summary>
		public static void ChangeLayerRecursively(GameObject go, string layerName)
		{
			int layer = LayerMask.NameToLayer(layerName);
			if (layer < 0)
			{
				Debug.LogWarning("utilities: no layer named " + layerName);
				return;
			}
			SetLayer(go.transform, layer);
		}

		private static void SetLayer(Transform trans, int layer)
		{
			trans.gameObject.layer = layer;
			foreach (Transform child in trans)
			{
				SetLayer(child, layer);
			}
		}

		/// <summary>The number of characters that are not white space: "a b" counts 2.</summary>
		public static int CountChars(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return 0;
			}
			int count = 0;
			for (int i = 0; i < str.Length; i++)
			{
				if (!char.IsWhiteSpace(str[i]))
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// True when white space stands between the characters; spaces only before or after them
		/// do not count, since the name is sent trimmed.
		/// </summary>
		public static bool HasSpace(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return false;
			}
			string trimmed = str.Trim();
			for (int i = 0; i < trimmed.Length; i++)
			{
				if (char.IsWhiteSpace(trimmed[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Blocks until a request to the internet opens or fails.</summary>
		public static bool CheckForInternetConnection()
		{
			return lanlevio.NetworkChecker.CheckForInternetConnection();
		}
	}
}
