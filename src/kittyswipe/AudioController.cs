/*
 * Plays the game's music, sound effects and character voice clips, and keeps one controller alive
 * across scene loads. Awake registers it with the static Audio class, collects the AudioSource
 * components from each assigned object, then applies the volumes saved in PlayerPrefs. Callers
 * choose a sound by a lowercase name; music and plain effects map to fixed array positions, while
 * voice pools play one clip picked at random. Awake must run before any other method, because
 * every method reads the arrays it fills.
 */
using UnityEngine;

namespace kittyswipe
{
	//Handles all audio in the scene
	public class AudioController : MonoBehaviour
	{
		/// <summary>
		/// Awake calls GetComponents on every one of these objects, so none may be left unassigned.
		/// </summary>
		public GameObject goBGM;
		public GameObject goSFX;
		public GameObject goLolaGoodSwipe;
		public GameObject goLolaBadSwipe;
		public GameObject goLolaGetMystery;
		public GameObject goLolaOpenMystery;
		public GameObject goLolaGameOver;
		public GameObject goDuhrizzGoodSwipe;
		public GameObject goDuhrizzBadSwipe;

		/// <summary>
		/// Filled once in Awake, in the order the components sit on their object; the fixed indices
		/// in PlayBGM and PlaySFX depend on that order.
		/// </summary>
		private AudioSource[] bgmSources;
		private AudioSource[] sfxSources;
		private AudioSource[] lolaGoodSwipeSources;
		private AudioSource[] lolaBadSwipeSources;
		private AudioSource[] lolaGetMysterySources;
		private AudioSource[] lolaOpenMysterySources;
		private AudioSource[] lolaGameOverSources;
		private AudioSource[] duhrizzGoodSwipeSources;
		private AudioSource[] duhrizzBadSwipeSources;

		// Use this for initialization
		void Awake ()
		{
			//First Audio COntroller created is made static and is not destroyed
			//This makes the Audio Controller static, not destroyable and accessible by all, 
			//resulting in only a single Audio Controller throughout the entire game
			if(Audio.audioControlInstance == null)
			{
				// The first controller to wake becomes the target of the static Audio volume
				// methods and survives scene changes.
				Audio.audioControlInstance = this;
				DontDestroyOnLoad(this.gameObject);
			}
			//Any additional Audio Controllers that are created get destroyed on load
			else
			{
				// Destroy takes effect only after the current frame, so the rest of Awake still
				// runs for this duplicate and sets volumes on its own sources.
				Destroy(this.gameObject);
			}
			
			bgmSources = goBGM.GetComponents<AudioSource>();
			sfxSources = goSFX.GetComponents<AudioSource>();
			lolaGoodSwipeSources = goLolaGoodSwipe.GetComponents<AudioSource>();
			lolaBadSwipeSources = goLolaBadSwipe.GetComponents<AudioSource>();
			lolaGetMysterySources = goLolaGetMystery.GetComponents<AudioSource>();
			lolaOpenMysterySources = goLolaOpenMystery.GetComponents<AudioSource>();
			lolaGameOverSources = goLolaGameOver.GetComponents<AudioSource>();
			duhrizzGoodSwipeSources = goDuhrizzGoodSwipe.GetComponents<AudioSource>();
			duhrizzBadSwipeSources = goDuhrizzBadSwipe.GetComponents<AudioSource>();

			// On a first run no volumes are saved yet, so both default to full volume, 1.
			if(!PlayerPrefs.HasKey("BGMVolume"))
			{
				PlayerPrefs.SetFloat("BGMVolume", 1);
			}

			if(!PlayerPrefs.HasKey("SFXVolume"))
			{
				PlayerPrefs.SetFloat("SFXVolume", 1);
			}
			
			ChangeBGMVolume(PlayerPrefs.GetFloat("BGMVolume"));
			ChangeSFXVolume(PlayerPrefs.GetFloat("SFXVolume"));
		}
		
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		}

		public void ChangeBGMVolume(float fltVolume)
		{
			for(int i = 0; i < bgmSources.Length; i++)
			{
				bgmSources[i].volume = fltVolume;
			}
		}

		/// <summary>
		/// A single setting governs the plain effects and every character voice pool, so all eight
		/// arrays get the same value.
		/// </summary>
		public void ChangeSFXVolume(float fltVolume)
		{
			for(int i = 0; i < sfxSources.Length; i++)
			{
				sfxSources[i].volume = fltVolume;
			}

			for(int i = 0; i < lolaGoodSwipeSources.Length; i++)
			{
				lolaGoodSwipeSources[i].volume = fltVolume;
			}
			
			for(int i = 0; i < lolaBadSwipeSources.Length; i++)
			{
				lolaBadSwipeSources[i].volume = fltVolume;
			}
			
			for(int i = 0; i < lolaGetMysterySources.Length; i++)
			{
				lolaGetMysterySources[i].volume = fltVolume;
			}
			
			for(int i = 0; i < lolaOpenMysterySources.Length; i++)
			{
				lolaOpenMysterySources[i].volume = fltVolume;
			}
			
			for(int i = 0; i < lolaGameOverSources.Length; i++)
			{
				lolaGameOverSources[i].volume = fltVolume;
			}
			
			for(int i = 0; i < duhrizzGoodSwipeSources.Length; i++)
			{
				duhrizzGoodSwipeSources[i].volume = fltVolume;
			}
			
			for(int i = 0; i < duhrizzBadSwipeSources.Length; i++)
			{
				duhrizzBadSwipeSources[i].volume = fltVolume;
			}
		}

		//Play the Background Music
		public void PlayBGM (string strMusicName)
		{
			// "menu" plays the first BGM source and "game" the second; any other name matches no
			// case and does nothing.
			switch(strMusicName)
			{
				case "menu":
				bgmSources [0].Play ();
				break;

				case "game":
				bgmSources [1].Play ();
				break;
			}
		}

		//Stop the Background Music
		public void StopBGM (string strMusicName)
		{
			switch(strMusicName)
			{
				case "menu":
				bgmSources [0].Stop ();
				break;

				case "game":
				bgmSources [1].Stop ();
				break;
			}
		}

		//Play the Sound Effect
		public void PlaySFX (string strMusicName)
		{
			// Each name maps to a fixed index in sfxSources, so adding or reordering AudioSource
			// components on the effects object changes which clip plays; an unknown name plays
			// nothing.
			switch(strMusicName)
			{
				case "meow":
				sfxSources [0].Play ();
				break;

				case "popout":
				sfxSources [1].Play ();
				break;

				case "3":
				sfxSources [2].Play ();
				break;

				case "2":
				sfxSources [3].Play ();
				break;

				case "1":
				sfxSources [4].Play ();
				break;

				case "swipe":
				sfxSources[5].Play ();
				break;

				case "gameover":
				// Random.Range with integer arguments excludes the upper bound, so with three
				// sources it returns 0, 1 or 2; the pool needs at least one source or the index is
				// out of range.
				lolaGameOverSources[Random.Range(0, lolaGameOverSources.Length)].Play();
				break;
				
				case "box":
				sfxSources [7].Play ();
				break;
				
				case "bombeffect":
				sfxSources [8].Play ();
				break;
				
				case "timeeffect":
				sfxSources [9].Play ();
				break;
				
				case "correctswipe":
				sfxSources [10].Play ();
				break;

				case "wrongswipe":
				sfxSources [16].Play ();
				break;

				case "button":
				sfxSources [22].Play ();
				break;

				case "dogcorrect":
				sfxSources [23].Play ();
				break;

				case "dogwrong":
				sfxSources [26].Play ();
				break;

				case "tooslow":
				sfxSources [29].Play ();
				break;

				case "increaselife":
				sfxSources [30].Play ();
				break;

				case "tapcat":
				sfxSources [31].Play ();
				break;

				case "catpurchase":
				sfxSources [32].Play ();
				break;

				case "purchase":
				sfxSources [33].Play ();
				break;

				case "nuuh":
				sfxSources[34].Play ();
				break;

				case "pannext":
				sfxSources[35].Play ();
				break;

				case "panback":
				sfxSources[36].Play ();
				break;

				case "doorknock":
				sfxSources[37].Play();
				break;

				// Opening, closing, food and lure each stop the knock started by "doorknock" at
				// index 37 while playing their own clip.
				case "dooropen":
				sfxSources[38].Play();
				sfxSources[37].Stop();
				break;

				case "doorclose":
				sfxSources[39].Play();
				sfxSources[37].Stop();
				break;

				case "getfood":
				sfxSources[40].Play();
				sfxSources[37].Stop();
				break;

				case "lure":
				sfxSources[41].Play();
				sfxSources[37].Stop();
				break;

				case "stagechange":
				sfxSources[42].Play();
				break;

				// Each voice case picks one clip from its own pool at random, in the same way as
				// "gameover".
				case "lolagoodswipe":
				lolaGoodSwipeSources[Random.Range(0, lolaGoodSwipeSources.Length)].Play();
				break;
				
				case "lolabadswipe":
				lolaBadSwipeSources[Random.Range(0, lolaBadSwipeSources.Length)].Play();
				break;
				
				case "lolagetmystery":
				lolaGetMysterySources[Random.Range(0, lolaGetMysterySources.Length)].Play();
				break;
				
				case "lolaopenmystery":
				lolaOpenMysterySources[Random.Range(0, lolaOpenMysterySources.Length)].Play();
				break;

				case "duhrizzgoodswipe":
				duhrizzGoodSwipeSources[Random.Range(0, duhrizzGoodSwipeSources.Length)].Play();
				break;
				
				case "duhrizzbadswipe":
				duhrizzBadSwipeSources[Random.Range(0, duhrizzBadSwipeSources.Length)].Play();
				break;
			}
		}
	}
}
