/*
 * Holds one string key and one string value; ToString prints both in one line.
 */
using UnityEngine;

namespace soltalor
{
	public class DummyStorageData
	{
		public string dataKey;
		public string dataValue;

		public DummyStorageData()
		{

		}

		public override string ToString()
		{
			return "dataKey: " + dataKey + ", dataValue: " + dataValue;
		}
	}
}
