/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using UnityEngine;

namespace lanlevio
{
	public class App42Constants {
		public App42Constants() {
		}
	}
}
