using UnityEngine;

namespace kittyswipe
{
	//Static Class for easy calling from other scripts
	public static class Audio
	{	
		//Audio Controller instance
		public static AudioController audioControlInstance;

		//Change the background music volume (0 to 1)
		public static void BGMVolume (float fltVolume)
		{
			// Saved before the null check so the setting persists even when no controller exists
			// yet; Awake reapplies it later.
			PlayerPrefs.SetFloat("BGMVolume", fltVolume);
			if (audioControlInstance != null)
			{
				audioControlInstance.ChangeBGMVolume(fltVolume);
			}
		}
		
		//Change the sound effects volume (0 to 1)
		public static void SFXVolume (float fltVolume)
		{
			// Same order as BGMVolume: persist first, then apply only if a controller is live.
			PlayerPrefs.SetFloat("SFXVolume", fltVolume);
			if (audioControlInstance != null)
			{
				audioControlInstance.ChangeSFXVolume(fltVolume);
			}
		}
	}
}
