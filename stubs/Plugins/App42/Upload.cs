// Stand-in of the App42 (ShepHertz) backend SDK's upload service: stores files for a user and looks them
// up in the app's in-process store (see App42Core.cs), answering them with their URLs.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.shephertz.app42.paas.sdk.csharp.upload
{
	/// <summary>The files an upload call found.</summary>
	public class Upload
	{
		/// <summary>One stored file.</summary>
		public class File
		{
			private readonly string userName;
			private readonly string name;
			private readonly string url;

			internal File(App42FileRecord record)
			{
				userName = record.userName;
				name = record.name;
				url = record.url;
			}

			public string GetUrl()
			{
				return url;
			}

			internal Dictionary<string, object> ToFields()
			{
				Dictionary<string, object> fields = new Dictionary<string, object>();
				fields["userName"] = userName;
				fields["name"] = name;
				fields["url"] = url;
				return fields;
			}

			public override string ToString()
			{
				return JsonConvert.SerializeObject(ToFields());
			}
		}

		private readonly List<File> fileList = new List<File>();

		internal Upload(List<App42FileRecord> records)
		{
			foreach (App42FileRecord record in records) {
				fileList.Add(new File(record));
			}
		}

		public IList<File> GetFileList()
		{
			return fileList;
		}

		public override string ToString()
		{
			List<Dictionary<string, object>> files = new List<Dictionary<string, object>>();
			foreach (File file in fileList) {
				files.Add(file.ToFields());
			}
			return JsonConvert.SerializeObject(files);
		}
	}

	public class UploadService
	{
		private readonly App42App app;

		internal UploadService(App42App app)
		{
			this.app = app;
		}

		/// <summary>
		/// Stores a file for the user (as the App42 console does); the answer holds its URL. A name the user
		/// has already fails with App42BadParameterException FILE_ALREADY_EXISTS (2101).
		/// </summary>
		public void UploadFileForUser(string name, string userName, System.IO.Stream inputStream, string fileType, string description, App42CallBack callBack)
		{
			Upload result = null;
			App42Exception error = null;
			lock (app) {
				if (app.files.Exists(file => file.name == name && file.userName == userName)) {
					error = new App42BadParameterException(App42Code.FILE_ALREADY_EXISTS, "Bad Request", "File with the name '" + name + "' for the user '" + userName + "' already exists.");
				}
				else {
					App42FileRecord record = new App42FileRecord();
					record.userName = userName;
					record.name = name;
					record.url = "https://cdn.app42.example/" + System.Uri.EscapeDataString(userName) + "/" + System.Uri.EscapeDataString(name);
					app.files.Add(record);
					result = new Upload(new List<App42FileRecord> { record });
				}
			}
			App42App.Answer(callBack, result, error);
		}

		/// <summary>The file of that name stored for that user; none is an error.</summary>
		public void GetFileByUser(string fileName, string userName, App42CallBack callBack)
		{
			Upload result = null;
			App42Exception error = null;
			lock (app) {
				List<App42FileRecord> matches = app.files.FindAll(file => file.name == fileName && file.userName == userName);
				if (matches.Count == 0) {
					error = new App42Exception(404, App42Code.FILE_NOT_FOUND, "Not Found", "File by the name '" + fileName + "' for the user '" + userName + "' does not exist.");
				}
				else {
					result = new Upload(matches);
				}
			}
			App42App.Answer(callBack, result, error);
		}
	}
}
