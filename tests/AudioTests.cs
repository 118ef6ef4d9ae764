/*
 * Checks that setting the music volume saves it under BGMVolume and applies it to every goBGM
 * source, leaving goSFX sources at 1.
 */
using System.Linq;
using kittyswipe;
using UnityEngine;
using Xunit;

namespace KittySwipe.Tests
{
	public class AudioTests
	{
		[Fact]
		public void BgmVolumeIsKeptAndAppliedToTheLiveMusicSources ()
		{
			using (var play = new Play ()) {
				play.Wait (0.1f);
				// The 0.1 second wait lets the boot objects, goBGM and goSFX among them, come up
				// first.
				Audio.BGMVolume (0.25f);
				Assert.Equal (0.25f, PlayerPrefs.GetFloat ("BGMVolume"));
				AudioSource[] music = GameObject.Find ("goBGM").GetComponents<AudioSource> ();
				Assert.All (music, s => Assert.Equal (0.25f, s.volume));
				Assert.All (GameObject.Find ("goSFX").GetComponents<AudioSource> (), s => Assert.Equal (1f, s.volume));
			}
		}
	}
}
