// Stand-in of the Lantevia carrier subscription server (the Philippines telco service behind
// src/fennonor/LanteviaHandler and LanteviaHandlerSaveData): a small plain HTTP server on 127.0.0.1 that the
// console host and the tests start in-process. It takes the fields that Unity's WWWForm posts (or a query
// string) at /services/ksg/api/input.jsp and answers in plain text from its own state: the SMS codes it
// issued, the numbers a test subscribed, the daily claims and the saves posted to it. It sends no SMS and
// charges nobody: an issued code is written to the log instead. Run as a program of its own
// (dotnet run --project stubs/LanteviaServer -- [--port N]), it is one server that several hosts (phones) share:
// its first line gives the URL, and it serves until its standard input closes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Lantevia
{
	public class LanteviaServer : IDisposable
	{
		// The path the game's handlers post to.
		const string ApiPath = "/services/ksg/api/input.jsp";

		// Gems a subscriber is given with the first subscription check of each server day.
		const int DailyGems = 25;

		/// <summary>The full URL the handlers post to; set by Start.</summary>
		public string Url { get; private set; }

		/// <summary>What the server did, one line each (also written to the console).</summary>
		public List<string> Log { get; private set; }

		TcpListener listener;
		Thread acceptThread;
		bool stopping;

		readonly object gate = new object ();
		readonly Random random = new Random ();
		readonly Dictionary<string, string> codes = new Dictionary<string, string> ();          // number -> code waiting for transType 6
		readonly HashSet<string> subscribers = new HashSet<string> ();                         // numbers subscribed by Subscribe
		readonly Dictionary<string, DateTime> dailyGemsDay = new Dictionary<string, DateTime> ();  // number -> day the daily gems were given
		readonly Dictionary<string, DateTime> mysteryBoxDay = new Dictionary<string, DateTime> (); // number -> day the mystery box prize was given
		readonly Dictionary<string, string> saves = new Dictionary<string, string> ();          // number -> posted save

		public LanteviaServer ()
		{
			Log = new List<string> ();
		}

		public static void Main (string[] args)
		{
			int port = args.Length == 2 && args [0] == "--port" ? int.Parse (args [1]) : 0;
			using (LanteviaServer server = new LanteviaServer ()) {
				server.Start (port);
				while (Console.In.ReadLine () != null) {
				}
			}
		}

		/// <summary>Listens on 127.0.0.1 (on a free port unless one is given) and returns the URL to post to.</summary>
		public string Start (int port = 0)
		{
			if (listener != null) {
				return Url;
			}
			listener = new TcpListener (IPAddress.Loopback, port);
			listener.Start ();
			port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Url = "http://127.0.0.1:" + port + ApiPath;
			acceptThread = new Thread (AcceptLoop);
			acceptThread.IsBackground = true;
			acceptThread.Name = "LanteviaServer";
			acceptThread.Start ();
			Write ("[Lantevia] listening at " + Url);
			return Url;
		}

		/// <summary>The carrier's side of a subscription: from now on transType 3 answers that the number is subscribed.</summary>
		public void Subscribe (string number)
		{
			number = (number ?? string.Empty).Trim ();
			lock (gate) {
				subscribers.Add (number);
			}
			Write ("[Lantevia] subscribed " + number);
		}

		public void Dispose ()
		{
			if (listener == null) {
				return;
			}
			stopping = true;
			listener.Stop ();
			if (acceptThread != null) {
				acceptThread.Join (2000);
			}
			listener = null;
			acceptThread = null;
		}

		void Write (string line)
		{
			lock (Log) {
				Log.Add (line);
			}
			Console.WriteLine (line);
		}

		void AcceptLoop ()
		{
			while (!stopping) {
				TcpClient client;
				try {
					client = listener.AcceptTcpClient ();
				} catch (SocketException) {
					break;
				} catch (ObjectDisposedException) {
					break;
				} catch (InvalidOperationException) {
					break;
				}
				ThreadPool.QueueUserWorkItem (_ => Serve (client));
			}
		}

		void Serve (TcpClient client)
		{
			using (client) {
				try {
					NetworkStream network = client.GetStream ();
					network.ReadTimeout = 10000;
					network.WriteTimeout = 10000;
					BufferedStream stream = new BufferedStream (network);

					string method, target;
					Dictionary<string, string> headers;
					if (!ReadHead (stream, out method, out target, out headers)) {
						return;
					}
					byte[] body = ReadBody (stream, headers);
					DateTime now = DateTime.Now;

					string path = target;
					string query = string.Empty;
					int q = target.IndexOf ('?');
					if (q >= 0) {
						path = target.Substring (0, q);
						query = target.Substring (q + 1);
					}

					int status;
					string answer;
					if (path != ApiPath) {
						status = 404;
						answer = "Not Found";
						Write ("[Lantevia] " + method + " " + path + " -> 404");
					} else {
						Dictionary<string, string> fields = new Dictionary<string, string> ();
						ParseUrlEncoded (query, fields);
						string contentType;
						headers.TryGetValue ("Content-Type", out contentType);
						ParseBody (contentType, body, fields);
						status = 200;
						answer = Answer (fields, now);
					}
					SendResponse (network, status, answer, now);
				} catch (IOException) {
				} catch (SocketException) {
				} catch (ObjectDisposedException) {
				}
			}
		}

		#region Transactions

		// The text the handlers read back. Failures are answered with status 200 too: the clients
		// read "Error: ..." from the text, and a failed status would look like no connection.
		string Answer (Dictionary<string, string> fields, DateTime now)
		{
			string transType = Field (fields, "transType");
			string number = Field (fields, "number");
			string answer;

			if (Field (fields, "sId") == string.Empty || Field (fields, "password") == string.Empty) {
				answer = "Error: Invalid credentials";
			} else if (transType == string.Empty) {
				// A bare sId/password post is the server time request: the client reads the Date header.
				answer = now.ToString ("yyyy-MM-dd HH:mm:ss");
			} else if (transType != "1" && transType != "3" && transType != "4" && transType != "6" && transType != "7" && transType != "8") {
				answer = "Error: Invalid transaction type " + transType;
			} else if (!IsMobileNumber (number)) {
				answer = "Error: Invalid mobile number";
			} else {
				lock (gate) {
					switch (transType) {
					case "4":
						answer = IssueCode (number, Field (fields, "resend") == "1");
						break;
					case "6":
						answer = CheckCode (number, Field (fields, "code"));
						break;
					case "3":
						answer = SubscriptionStatus (number, now.Date);
						break;
					case "1":
						answer = MysteryBox (number, now.Date);
						break;
					case "7":
						answer = StoreSave (number, Field (fields, "data"));
						break;
					default:
						answer = saves.ContainsKey (number) ? saves [number] : "NO SAVED DATA";
						break;
					}
				}
			}

			string shown = answer.Length > 80 ? answer.Substring (0, 80) + "..." : answer;
			Write ("[Lantevia] transType " + (transType == string.Empty ? "-" : transType) + " number " + (number == string.Empty ? "-" : number) + " -> " + shown);
			return answer;
		}

		// transType 4: a new 4-digit code (the game's field takes exactly 4 characters) replaces any earlier one.
		string IssueCode (string number, bool resend)
		{
			string code = random.Next (0, 10000).ToString ("D4");
			codes [number] = code;
			Write ("[Lantevia] code " + code + " for " + number + (resend ? " (resend)" : string.Empty));
			return "Success";
		}

		// transType 6: the last code issued for the number, used once.
		string CheckCode (string number, string code)
		{
			string issued;
			if (code != string.Empty && codes.TryGetValue (number, out issued) && issued == code) {
				codes.Remove (number);
				return "Success";
			}
			return "Error: Invalid code";
		}

		// transType 3: "2" not subscribed; "4/<gems>" subscribed, with the daily gems on the first
		// check of the server day and 0 after it.
		string SubscriptionStatus (string number, DateTime today)
		{
			if (!subscribers.Contains (number)) {
				return "2";
			}
			DateTime day;
			if (dailyGemsDay.TryGetValue (number, out day) && day == today) {
				return "4/0";
			}
			dailyGemsDay [number] = today;
			return "4/" + DailyGems;
		}

		// transType 1: "2" not subscribed (no prize); a subscriber wins one prize a server day ("0"),
		// later asks that day are "1" (no luck).
		string MysteryBox (string number, DateTime today)
		{
			if (!subscribers.Contains (number)) {
				return "2";
			}
			DateTime day;
			if (mysteryBoxDay.TryGetValue (number, out day) && day == today) {
				return "1";
			}
			mysteryBoxDay [number] = today;
			return "0";
		}

		// transType 7: the posted save replaces the number's earlier one.
		string StoreSave (string number, string data)
		{
			if (data == string.Empty) {
				return "Error: No data";
			}
			saves [number] = data;
			return "Success";
		}

		// A Philippine mobile number: 11 digits starting with 09.
		static bool IsMobileNumber (string number)
		{
			if (number.Length != 11 || !number.StartsWith ("09")) {
				return false;
			}
			foreach (char c in number) {
				if (c < '0' || c > '9') {
					return false;
				}
			}
			return true;
		}

		static string Field (Dictionary<string, string> fields, string name)
		{
			string value;
			return fields.TryGetValue (name, out value) && value != null ? value.Trim () : string.Empty;
		}

		#endregion

		#region HTTP

		static bool ReadHead (Stream stream, out string method, out string target, out Dictionary<string, string> headers)
		{
			method = null;
			target = null;
			headers = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);

			MemoryStream head = new MemoryStream ();
			int b1 = 0, b2 = 0, b3 = 0;
			while (true) {
				int b = stream.ReadByte ();
				if (b < 0) {
					return false;
				}
				head.WriteByte ((byte)b);
				// The head ends at the empty line after the headers.
				if (b == '\n' && (b3 == '\n' || (b3 == '\r' && b2 == '\n' && b1 == '\r'))) {
					break;
				}
				b1 = b2;
				b2 = b3;
				b3 = b;
				if (head.Length > 65536) {
					return false;
				}
			}

			string[] lines = Encoding.ASCII.GetString (head.ToArray ()).Split ('\n');
			string[] requestLine = lines [0].Trim ().Split (' ');
			if (requestLine.Length < 2) {
				return false;
			}
			method = requestLine [0];
			target = requestLine [1];
			for (int i = 1; i < lines.Length; i++) {
				string line = lines [i].Trim ();
				int colon = line.IndexOf (':');
				if (colon > 0) {
					headers [line.Substring (0, colon).Trim ()] = line.Substring (colon + 1).Trim ();
				}
			}
			return true;
		}

		static byte[] ReadBody (Stream stream, Dictionary<string, string> headers)
		{
			MemoryStream body = new MemoryStream ();
			string value;
			if (headers.TryGetValue ("Transfer-Encoding", out value) && value.ToLowerInvariant ().Contains ("chunked")) {
				while (true) {
					string sizeLine = ReadLine (stream);
					int semi = sizeLine.IndexOf (';');
					if (semi >= 0) {
						sizeLine = sizeLine.Substring (0, semi);
					}
					int size = Convert.ToInt32 (sizeLine.Trim (), 16);
					if (size == 0) {
						// Trailers up to the empty line.
						while (ReadLine (stream) != string.Empty) {
						}
						break;
					}
					Copy (stream, body, size);
					ReadLine (stream);
				}
			} else if (headers.TryGetValue ("Content-Length", out value)) {
				Copy (stream, body, int.Parse (value));
			}
			return body.ToArray ();
		}

		static string ReadLine (Stream stream)
		{
			StringBuilder line = new StringBuilder ();
			while (true) {
				int b = stream.ReadByte ();
				if (b < 0) {
					throw new IOException ("connection closed");
				}
				if (b == '\n') {
					return line.ToString ().TrimEnd ('\r');
				}
				line.Append ((char)b);
			}
		}

		static void Copy (Stream from, Stream to, int count)
		{
			byte[] buffer = new byte[8192];
			while (count > 0) {
				int read = from.Read (buffer, 0, Math.Min (buffer.Length, count));
				if (read <= 0) {
					throw new IOException ("connection closed");
				}
				to.Write (buffer, 0, read);
				count -= read;
			}
		}

		static void ParseBody (string contentType, byte[] body, Dictionary<string, string> fields)
		{
			if (body.Length == 0) {
				return;
			}
			string text = Encoding.UTF8.GetString (body);
			string type = contentType ?? string.Empty;
			if (type.ToLowerInvariant ().StartsWith ("multipart/form-data")) {
				ParseMultipart (type, text, fields);
			} else {
				ParseUrlEncoded (text, fields);
			}
		}

		static void ParseUrlEncoded (string text, Dictionary<string, string> fields)
		{
			foreach (string pair in text.Split ('&')) {
				if (pair == string.Empty) {
					continue;
				}
				int eq = pair.IndexOf ('=');
				string name = WebUtility.UrlDecode (eq >= 0 ? pair.Substring (0, eq) : pair);
				string value = eq >= 0 ? WebUtility.UrlDecode (pair.Substring (eq + 1)) : string.Empty;
				fields [name] = value;
			}
		}

		static void ParseMultipart (string contentType, string text, Dictionary<string, string> fields)
		{
			string boundary = null;
			foreach (string piece in contentType.Split (';')) {
				string p = piece.Trim ();
				if (p.StartsWith ("boundary=", StringComparison.OrdinalIgnoreCase)) {
					boundary = p.Substring (9).Trim ('"');
				}
			}
			if (string.IsNullOrEmpty (boundary)) {
				return;
			}
			foreach (string part in text.Split (new string[] { "--" + boundary }, StringSplitOptions.None)) {
				int split = part.IndexOf ("\r\n\r\n", StringComparison.Ordinal);
				if (split < 0) {
					continue;
				}
				string partHead = part.Substring (0, split);
				string value = part.Substring (split + 4);
				if (value.EndsWith ("\r\n")) {
					value = value.Substring (0, value.Length - 2);
				}
				int at = partHead.IndexOf ("name=", StringComparison.OrdinalIgnoreCase);
				if (at < 0) {
					continue;
				}
				string name = partHead.Substring (at + 5);
				if (name.StartsWith ("\"")) {
					name = name.Substring (1, Math.Max (0, name.IndexOf ('"', 1) - 1));
				} else {
					int end = name.IndexOfAny (new char[] { ';', '\r', '\n' });
					if (end >= 0) {
						name = name.Substring (0, end);
					}
				}
				fields [name] = value;
			}
		}

		static void SendResponse (Stream stream, int status, string answer, DateTime now)
		{
			byte[] body = Encoding.UTF8.GetBytes (answer);
			StringBuilder head = new StringBuilder ();
			head.Append ("HTTP/1.1 ").Append (status).Append (status == 200 ? " OK" : " Not Found").Append ("\r\n");
			// Server time, which FennoNor.FetchServerTimeHandler reads.
			head.Append ("Date: ").Append (now.ToUniversalTime ().ToString ("r")).Append ("\r\n");
			head.Append ("Content-Type: text/plain; charset=utf-8\r\n");
			head.Append ("Content-Length: ").Append (body.Length).Append ("\r\n");
			head.Append ("Connection: close\r\n\r\n");
			byte[] headBytes = Encoding.ASCII.GetBytes (head.ToString ());
			stream.Write (headBytes, 0, headBytes.Length);
			stream.Write (body, 0, body.Length);
			stream.Flush ();
		}

		#endregion
	}
}
