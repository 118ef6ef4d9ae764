using UnityEngine;

//--------------- b i t c o i n   p l u g i n --------------
public class LANRITORBitcoinPlugin : LANRITORPlugin
{
	/// <summary>
	/// Has no members of its own; all behaviour comes from LANRITORPlugin.
	/// </summary>
	public LANRITORBitcoinPlugin() {
	}
}
