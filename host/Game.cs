// The host's session: data folder, scene registry, the Lantevia stand-in and the typed commands.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace KittySwipeHost
{
	public class Options
	{
		public string Scene;
		public string Data;
		public bool Philippines;
		/// The device is online: the connectivity check reaches a server on this machine (the Lantevia stand-in).
		public bool Online;
		/// The URL of the carrier server to use (two devices of one player share it); by default the game starts its own.
		public string Carrier;
	}

	public sealed class Game : IDisposable
	{
		public const float Step = 1f / 30f;
		static readonly string offlineCheck = LANRITORPlugin.URL_GOOGLE_COM;
		readonly Options options;
		/// The game's own carrier server, when no other is given.
		public Lantevia.LanteviaServer Lantevia { get; private set; }
		public string CarrierUrl { get; private set; }
		public bool Quit { get { return Engine.QuitRequested; } }

		public Game (Options options)
		{
			this.options = options;
			Engine.Reset ();
			Engine.DataPath = options.Data ?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".kittyswipe");
			Directory.CreateDirectory (Engine.DataPath);
			if (options.Carrier == null) {
				Lantevia = new Lantevia.LanteviaServer ();
				Lantevia.Start ();
			}
			CarrierUrl = options.Carrier ?? Lantevia.Url;
			Application.internetReachability = options.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			LANRITORPlugin.URL_GOOGLE_COM = options.Online ? CarrierUrl : offlineCheck;
			Scenes.Register (this, options);
		}

		/// Loads the first scene (the tester scenes are builds of their own: their scene is index 0).
		public void Start ()
		{
			string scene = options.Scene ?? Engine.SceneNames[0];
			Scenes.Boot (scene);
			Engine.LoadSceneNow (scene);
		}

		public void Frames (int n) { for (int i = 0; i < n && !Quit; i++) Engine.Step (Step); }
		public void Wait (float seconds) { Frames (Mathf.Max (1, Mathf.CeilToInt (seconds / Step))); }

		public void Command (string line)
		{
			string[] parts = line.Split (new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			string arg = parts.Length > 1 ? line.Substring (line.IndexOf (' ') + 1).Trim () : null;
			switch (parts[0]) {
			case "wait": Wait (float.Parse (parts[1], CultureInfo.InvariantCulture)); break;
			case "frames": Frames (int.Parse (parts[1])); break;
			case "click": Click (parts[1], parts.Length > 2 ? parts[2] : null); Frames (1); break;
			case "swipe": Input.Press (parts[1]); Frames (1); break;
			case "back": Input.Press ("escape"); Frames (1); break;
			case "show": Console.Write (Show ()); break;
			case "gui": foreach (string c in GUI.Controls) Console.WriteLine ("  " + c); break;
			case "press": GUI.Press (arg); Frames (1); break;
			case "type": Type (parts[1], parts.Length > 2 ? parts[2] : ""); Frames (1); break;
			case "load": Application.LoadLevel (parts[1]); Frames (1); break;
			case "prize": GameSparks.GSStandIn.QueueMailboxPrize (parts[1], int.Parse (parts[2])); break;
			case "score": GameSparks.GSStandIn.PostScore (parts[1], long.Parse (parts[2])); break;
			case "quit": Engine.QuitRequested = true; break;
			default: throw new ArgumentException ("unknown command " + parts[0]);
			}
		}

		/// Calls a public handler on the live component, as a wired button or slider does.
		public object Click (string target, string arg)
		{
			int dot = target.LastIndexOf ('.');
			string type = target.Substring (0, dot), method = target.Substring (dot + 1);
			// "Type#n" picks the n-th live one of several (1-based, in scene order).
			int n = Nth (ref type);
			Behaviour b = Engine.Live.Where (x => x.GetType ().Name == type && x.gameObject.activeInHierarchy).Skip (n - 1).FirstOrDefault ()
				?? Engine.Live.Where (x => x.GetType ().Name == type).Skip (n - 1).FirstOrDefault ();
			if (b == null) throw new ArgumentException ("no live " + type);
			MethodInfo m = b.GetType ().GetMethods (BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.Where (x => x.Name == method && x.GetParameters ().Length == (arg == null ? 0 : 1)).FirstOrDefault ();
			if (m == null) throw new ArgumentException (type + " has no public " + method);
			object[] args = arg == null ? null : new[] { Convert (arg, m.GetParameters ()[0].ParameterType) };
			object r = m.Invoke (m.IsStatic ? null : b, args);
			if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine (e);
			return r;
		}

		static int Nth (ref string name)
		{
			int hash = name.LastIndexOf ('#');
			if (hash < 0 || !int.TryParse (name.Substring (hash + 1), out int n)) return 1;
			name = name.Substring (0, hash);
			return n;
		}

		static object Convert (string s, Type t)
		{
			if (t == typeof (string)) return s;
			if (t.IsEnum) return Enum.Parse (t, s, true);
			int n = Nth (ref s);
			if (t == typeof (GameObject)) return Engine.AllObjects.Where (g => g.name == s).Skip (n - 1).First ();
			if (typeof (Component).IsAssignableFrom (t)) return Engine.AllObjects.Where (g => g.name == s && g.GetComponent (t) != null).Skip (n - 1).First ().GetComponent (t);
			return System.Convert.ChangeType (s, t, CultureInfo.InvariantCulture);
		}

		/// Fills an input field (the UI's or the game's own) by its object's name; otherwise an OnGUI text field.
		void Type (string field, string text)
		{
			Behaviour input = Engine.Live.FirstOrDefault (f => (f is InputField || f is CustomInputField) && f.gameObject.name == field && f.gameObject.activeInHierarchy);
			if (input is InputField uiField) uiField.text = text;
			else if (input is CustomInputField gameField) gameField.text = text;
			else GUI.Type (field, text);
		}

		/// The scene as a player sees it: the active objects' texts, buttons, images and open panels.
		public string Show ()
		{
			var sb = new StringBuilder ();
			sb.AppendLine ("== " + Application.loadedLevelName + " ==");
			foreach (GameObject root in Engine.AllObjects.Where (g => g.transform.parent == null && g.activeSelf))
				ShowObject (root, 0, sb);
			return sb.ToString ();
		}
		static void ShowObject (GameObject go, int depth, StringBuilder sb)
		{
			var parts = new StringBuilder ();
			Text text = go.GetComponent<Text> ();
			if (text != null && text.enabled && !string.IsNullOrEmpty (text.text)) parts.Append (" \"" + text.text.Replace ("\n", "\\n") + "\"");
			Image image = go.GetComponent<Image> ();
			if (image != null && image.enabled && image.sprite != null) parts.Append (" [" + image.sprite.name + (image.fillAmount < 1f ? " " + image.fillAmount.ToString ("0.00", CultureInfo.InvariantCulture) : "") + "]");
			Selectable sel = go.GetComponent<Selectable> ();
			if (sel is Button) parts.Append (" (button" + (sel.interactable && sel.enabled ? "" : ", disabled") + ")");
			if (sel is Slider slider) parts.Append (" (slider " + slider.value.ToString ("0.##", CultureInfo.InvariantCulture) + ")");
			if (sel is Toggle toggle) parts.Append (" (toggle " + (toggle.isOn ? "on" : "off") + ")");
			if (sel is InputField input) parts.Append (" (input \"" + input.text + "\")");
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer> ();
			if (sprite != null && sprite.enabled && sprite.sprite != null && sprite.color.a > 0f) parts.Append (" [" + sprite.sprite.name + "]");
			int before = sb.Length;
			sb.AppendLine (new string (' ', depth * 2) + go.name + parts);
			int mark = sb.Length;
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) ShowObject (child.gameObject, depth + 1, sb);
			// An object with nothing to show and no shown children is left out, unless it is an open panel.
			if (parts.Length == 0 && sb.Length == mark && !Inspector.IsPanel (go.name)) sb.Length = before;
		}

		public void Dispose () { Lantevia?.Dispose (); }
	}
}
