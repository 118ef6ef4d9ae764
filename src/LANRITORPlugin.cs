/*
 * A base component records which plugin components share its GameObject and offers a coroutine
 * that tests connectivity by downloading a configurable address. Awake stores the first instance
 * in a static field and sets static enable flags, which the read-only properties expose; nothing
 * in this class ever sets them back to false. A subclass overriding Awake has to call the base
 * version or this bookkeeping is skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// base MonoBehaviour class
/// <remarks>should only be implementing ILPIPlugin</remarks>
/// </summary>
/// <seealso>ILPIPlugin</seealso>
public class LANRITORPlugin : MonoBehaviour, ILPIPlugin {

	/// <summary>
	/// Logged by CheckInternetConnection whenever the download reports an error.
	/// </summary>
	public static readonly string NO_INTERNET = "ERROR, not connected to the internet";

	// url constants; the connectivity check's address is a setting the scene may point at another server
	public static string URL_GOOGLE_COM = "http://google.com";
	public static readonly string URL_PIXABAY = "http://pixabay.com/static/uploads/photo/2010/12/02/matterhorn-968_150.jpg";

	// Plugins public properties
	public static bool isFacebookEnabled {
		get {
			return _isFacebookEnabled;
		}
	}
	public static bool isApp42Enabled {
		get {
			return _isApp42Enabled;
		}
	}
	public static bool isBitcoinEnabled {
		get {
			return _isBitcoinEnabled;
		}
	}

	// Plugin enabling
	private static bool _isFacebookEnabled = false;
	private static bool _isApp42Enabled = false;
	private static bool _isBitcoinEnabled = false;

	public static MonoBehaviour LANRITORPluginMonobehaviourInstance;

	protected virtual void Awake (){
		// Only the first instance to wake is kept; later plugin objects never replace it.
		if(LANRITORPluginMonobehaviourInstance==null){
			LANRITORPluginMonobehaviourInstance = this;
		}

		// Checking the flag first means the log line appears once even when several objects carry
		// the component.
		if(GetComponent<LANRITORFacebookPlugin>()!=null && !_isFacebookEnabled){
			_isFacebookEnabled = true;
			LANRITORDebug.Log ("facebook plugin component available");
		}

		if(GetComponent<LANRITORApp42Plugin>()!=null && !_isApp42Enabled){
			_isApp42Enabled = true;
			LANRITORDebug.Log ("app42 plugin component available");
		}

		if(GetComponent<LANRITORBitcoinPlugin>()!=null && !_isBitcoinEnabled){
			_isBitcoinEnabled = true;
			LANRITORDebug.Log ("bitcoin plugin component available");
		}
	}

	public delegate void LANRITORPluginEventHandler(object data);

	/// <summary>
	/// Must be started with StartCoroutine. Yielding the WWW suspends until the download ends; any
	/// non-null error reports false to the callback, otherwise it gets true.
	/// </summary>
	public static IEnumerator CheckInternetConnection(MonoBehaviour target, System.Action<bool> action){
		var www = new WWW (URL_GOOGLE_COM);

		yield return www;

		if (www.error != null) {
			LANRITORDebug.Log(NO_INTERNET);
			action.Invoke (false);
		} else {
			action.Invoke(true);
		}
		// Runs after the callback returns, so the callback sees the result before the request is
		// released.
		www.Dispose ();
	}
}
