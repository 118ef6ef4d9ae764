using UnityEngine;
using System.Linq;
using System.IO;
using System;

namespace utilities
{
	public static class NameGenerator
	{
		/// <summary>
		/// This path is resolved against the process working directory, which in the editor is the
		/// project folder.
		/// </summary>
		private static string strFilePath = "Assets/Resources/Names/";

		public static string GenerateRandomName(string strFileName)
		{
			string fileName = strFilePath + strFileName;
			int countFileLines = File.ReadAllLines(fileName).Length;
			// create a new StreamReader, and specify an Encoding.
			StreamReader reader = new StreamReader(fileName, System.Text.Encoding.Default); 
			
			// Range over ints excludes the upper bound, so the index runs from 0 to n-1. An empty
			// file makes First throw.
			string strFirstname = File.ReadAllLines(fileName).Skip(UnityEngine.Random.Range(0, countFileLines)).Take(1).First();
			reader.Close();
			
			
			string fileName2 = strFilePath + "Surnames.txt";
			int countFileLines2 = File.ReadAllLines(fileName2).Length;
			// create a new StreamReader, and specify an Encoding.
			StreamReader reader2 = new StreamReader(fileName2, System.Text.Encoding.Default); 
			
			string strLastName = File.ReadAllLines(fileName2).Skip(UnityEngine.Random.Range(0, countFileLines2)).Take(1).First();
			reader2.Close();
			
			string strFullName = strFirstname + " " + strLastName;	
			return strFullName;
		}
	}
}
