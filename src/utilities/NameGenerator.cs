/*
 * Builds a random full name by picking one line from a given first-name file and one from
 * Surnames.txt, both under a fixed Assets/Resources/Names path, and joining them with a space.
 */
using UnityEngine;
using System.Linq;
using System.IO;
using System;

namespace utilities
{
	public static class NameGenerator
	{
		private static string strFilePath = "Assets/Resources/Names/";

		public static string GenerateRandomName(string strFileName)
		{
			string fileName = strFilePath + strFileName;
			int countFileLines = File.ReadAllLines(fileName).Length;
			// create a new StreamReader, and specify an Encoding.
			StreamReader reader = new StreamReader(fileName, System.Text.Encoding.Default); 
			
			// Integer Random.Range excludes its max, so the index runs from 0 to countFileLines-1;
			// with an empty file First throws.
			string strFirstname = File.ReadAllLines(fileName).Skip(UnityEngine.Random.Range(0, countFileLines)).Take(1).First();
			reader.Close();
			
			
			string surnameFileName = strFilePath + "Surnames.txt";
			int countSurnameLines = File.ReadAllLines(surnameFileName).Length;
			// create a new StreamReader, and specify an Encoding.
			StreamReader surnameReader = new StreamReader(surnameFileName, System.Text.Encoding.Default); 
			
			string strLastName = File.ReadAllLines(surnameFileName).Skip(UnityEngine.Random.Range(0, countSurnameLines)).Take(1).First();
			surnameReader.Close();
			
			return strFirstname + " " + strLastName;
		}
	}
}
