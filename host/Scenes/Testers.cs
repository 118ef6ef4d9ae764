// Builders of the tester scenes, each a build of its own: namegen (NameGenTester's OnGUI buttons), leantween (the
// LeanTween examples: LogoCinematic, UIExampleCS, TestingRigidbodyCS) and plugintester (PluginTester, TestDefines and
// the lanlevio and soltalor components).
using UnityEngine;
using UnityEngine.UI;

namespace KittySwipeHost
{
	public static partial class Scenes
	{
		/// NameGenTester reads Assets/Resources/Names/*.txt itself (relative to the working folder, as in the editor).
		static void NameGen ()
		{
			Obj ("NameGenTester", typeof (NameGenTester));
		}

		static void LeanTweenExamples ()
		{
			Obj ("Main Camera", typeof (Camera)).tag = "MainCamera";

			// The "LeanTween" logo: the two words, placed where the cinematic brings them back to.
			GameObject logo = Obj ("LogoCinematic", typeof (LogoCinematic));
			var cinematic = logo.GetComponent<LogoCinematic> ();
			cinematic.lean = Child (logo, "lean", typeof (SpriteRenderer));
			cinematic.lean.GetComponent<SpriteRenderer> ().sprite = Art ("logo_lean");
			cinematic.lean.transform.localPosition = new Vector3 (-1.2f, 0.5f, 0);
			cinematic.tween = Child (logo, "tween", typeof (SpriteRenderer));
			cinematic.tween.GetComponent<SpriteRenderer> ().sprite = Art ("logo_tween");
			cinematic.tween.transform.localPosition = new Vector3 (1.4f, 0.5f, 0);

			// The 4.6 UI example: a canvas button that is moved, turned, scaled and recoloured.
			GameObject canvas = Obj ("Canvas", typeof (RectTransform), typeof (Canvas), typeof (UIExampleCS));
			GameObject button = Child (canvas, "Button", typeof (RectTransform), typeof (Image), typeof (Button));
			button.GetComponent<Image> ().sprite = Art ("button");
			Child (button, "Text", typeof (Text)).GetComponent<Text> ().text = "Button";
			canvas.GetComponent<UIExampleCS> ().button = (RectTransform)button.transform;

			// The rigidbody example finds its ball by name.
			Obj ("TestingRigidbodyCS", typeof (TestingRigidbodyCS));
			GameObject ball = Obj ("Sphere1", typeof (SpriteRenderer), typeof (Rigidbody));
			ball.GetComponent<SpriteRenderer> ().sprite = Art ("sphere");
		}

		static void PluginTesterScene ()
		{
			GameObject go = Obj ("PluginTester", typeof (PluginTester), typeof (lanlevio.LANRITORLeaderboardPlugin),
				typeof (lanlevio.CustomLANRITORPluginController), typeof (dralano.TestDefines), typeof (soltalor.LANRITORBitcoinPluginTester));
			go.GetComponent<PluginTester> ().plugin = go.GetComponent<lanlevio.LANRITORLeaderboardPlugin> ();
		}
	}
}
