// Stand-in of the App42 (ShepHertz) backend SDK's storage service: JSON documents by database,
// collection and key value, kept in the app's in-process store (see App42Core.cs). A document saved
// with a session belongs to that session's user and only that user finds it; one saved without a
// session is public.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	/// <summary>The documents a storage call wrote or found.</summary>
	public class Storage
	{
		/// <summary>One stored JSON document.</summary>
		public class JSONDocument
		{
			private readonly string docId;
			private readonly string owner;
			private readonly string jsonDoc;

			internal JSONDocument(App42DocumentRecord record)
			{
				docId = record.docId;
				owner = record.owner;
				jsonDoc = record.json;
			}

			public string GetJsonDoc()
			{
				return jsonDoc;
			}

			internal Dictionary<string, object> ToFields()
			{
				Dictionary<string, object> fields = new Dictionary<string, object>();
				fields["docId"] = docId;
				fields["owner"] = owner;
				fields["jsonDoc"] = jsonDoc;
				return fields;
			}

			public override string ToString()
			{
				return JsonConvert.SerializeObject(ToFields());
			}
		}

		private readonly string dbName;
		private readonly string collectionName;
		private readonly List<JSONDocument> jsonDocList = new List<JSONDocument>();

		internal Storage(string dbName, string collectionName, List<App42DocumentRecord> records)
		{
			this.dbName = dbName;
			this.collectionName = collectionName;
			foreach (App42DocumentRecord record in records) {
				jsonDocList.Add(new JSONDocument(record));
			}
		}

		public IList<JSONDocument> GetJsonDocList()
		{
			return jsonDocList;
		}

		public override string ToString()
		{
			List<Dictionary<string, object>> docs = new List<Dictionary<string, object>>();
			foreach (JSONDocument doc in jsonDocList) {
				docs.Add(doc.ToFields());
			}
			Dictionary<string, object> fields = new Dictionary<string, object>();
			fields["dbName"] = dbName;
			fields["collectionName"] = collectionName;
			fields["jsonDocList"] = docs;
			return JsonConvert.SerializeObject(fields);
		}
	}

	public class StorageService
	{
		private readonly App42App app;
		private string sessionId;

		internal StorageService(App42App app)
		{
			this.app = app;
		}

		public void SetSessionId(string sessionId)
		{
			this.sessionId = sessionId;
		}

		/// <summary>Stores a new document (owned by the session's user when a session is set).</summary>
		public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callBack)
		{
			Storage result = null;
			App42Exception error = null;
			lock (app) {
				string owner = app.SessionUser(sessionId, out error);
				if (error == null) {
					error = CheckJson(json);
				}
				if (error == null) {
					App42DocumentRecord record = NewDocument(dbName, collectionName, owner, json);
					result = new Storage(dbName, collectionName, new List<App42DocumentRecord> { record });
				}
			}
			App42App.Answer(callBack, result, error);
		}

		/// <summary>
		/// Replaces every document this caller can see whose field <paramref name="key"/> equals
		/// <paramref name="value"/>; stores a new one when there is none.
		/// </summary>
		public void SaveOrUpdateDocumentByKeyValue(string dbName, string collectionName, string key, string value, string json, App42CallBack callBack)
		{
			Storage result = null;
			App42Exception error = null;
			lock (app) {
				string owner = app.SessionUser(sessionId, out error);
				if (error == null) {
					error = CheckJson(json);
				}
				if (error == null) {
					List<App42DocumentRecord> matches = FindVisible(dbName, collectionName, key, value, owner);
					if (matches.Count == 0) {
						matches.Add(NewDocument(dbName, collectionName, owner, json));
					}
					else {
						foreach (App42DocumentRecord record in matches) {
							record.json = json;
						}
					}
					result = new Storage(dbName, collectionName, matches);
				}
			}
			App42App.Answer(callBack, result, error);
		}

		/// <summary>The documents this caller can see whose field <paramref name="key"/> equals <paramref name="value"/>; none is an error.</summary>
		public void FindDocumentByKeyValue(string dbName, string collectionName, string key, string value, App42CallBack callBack)
		{
			Storage result = null;
			App42Exception error = null;
			lock (app) {
				string owner = app.SessionUser(sessionId, out error);
				if (error == null) {
					List<App42DocumentRecord> matches = FindVisible(dbName, collectionName, key, value, owner);
					if (matches.Count == 0) {
						error = new App42Exception(404, App42Code.DOCUMENT_NOT_FOUND, "Not Found", "No document by key '" + key + "' and value '" + value + "' exists in database '" + dbName + "' collection '" + collectionName + "'.");
					}
					else {
						result = new Storage(dbName, collectionName, matches);
					}
				}
			}
			App42App.Answer(callBack, result, error);
		}

		private App42DocumentRecord NewDocument(string dbName, string collectionName, string owner, string json)
		{
			App42DocumentRecord record = new App42DocumentRecord();
			record.docId = app.nextDocId.ToString();
			app.nextDocId++;
			record.dbName = dbName;
			record.collectionName = collectionName;
			record.owner = owner;
			record.json = json;
			app.documents.Add(record);
			return record;
		}

		// Public documents and the caller's own, in the order they were stored.
		private List<App42DocumentRecord> FindVisible(string dbName, string collectionName, string key, string value, string owner)
		{
			List<App42DocumentRecord> matches = new List<App42DocumentRecord>();
			foreach (App42DocumentRecord record in app.documents) {
				if (record.dbName != dbName || record.collectionName != collectionName) {
					continue;
				}
				if (record.owner != null && record.owner != owner) {
					continue;
				}
				JToken field = JObject.Parse(record.json)[key];
				if (field == null) {
					continue;
				}
				string fieldValue = field.Type == JTokenType.String ? (string)field : field.ToString(Formatting.None);
				if (fieldValue == value) {
					matches.Add(record);
				}
			}
			return matches;
		}

		private static App42Exception CheckJson(string json)
		{
			try {
				JObject.Parse(json);
				return null;
			}
			catch (JsonException) {
				return new App42BadParameterException(App42Code.DOCUMENT_NOT_JSON, "Bad Request", "The document is not a valid JSON object: " + json);
			}
			catch (System.ArgumentNullException) {
				return new App42BadParameterException(App42Code.DOCUMENT_NOT_JSON, "Bad Request", "The document is empty.");
			}
		}
	}
}
