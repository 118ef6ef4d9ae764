/*
 * Exposes a static isGUIEnabled flag that DisableGUI and EnableGUI toggle; _OnGUI has an empty
 * body.
 */
using UnityEngine;
using lanlevio;

public class PluginTester : MonoBehaviour {

    public LANRITORLeaderboardPlugin plugin;
    private string strScore = "";
    public static bool isGUIEnabled;

    private void _OnGUI()
    {
    }

	public static void DisableGUI(){
		isGUIEnabled = false;
	}

	public static void EnableGUI(){
		isGUIEnabled = true;
	}
}
