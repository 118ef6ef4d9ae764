/*
 * Holds a cloud save of gold, gems, mailbox entries, a device ID and per-character string rows,
 * and wraps JsonFx to convert values to and from JSON.
 */
using JsonFx.Json;

public class LanteviaSaveDataParams
{
	public int gold;
	public int gems;
	public string[] mailboxitems;
	public string deviceID;
	public string[][] characters = new string[0][];

	public static string SerializeSaveData(object value){
		return JsonWriter.Serialize (value);
	}

	public static object DeserializeSaveData(string json){
		return JsonReader.Deserialize (json);
	}

	public static LanteviaSaveDataParams DeserializeData(string json){
		return JsonReader.Deserialize<LanteviaSaveDataParams> (json);
	}
}
