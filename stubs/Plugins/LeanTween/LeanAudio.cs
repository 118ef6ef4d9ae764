// Stand-in of LeanTween's LeanAudio (procedural sound): createAudio builds a mono clip from a volume curve and a
// wavelength curve, playClipAt plays it on a short-lived AudioSource. In-process and plain: the samples are
// computed here from the curves and options.
using UnityEngine;

public class LeanAudioOptions
{
	internal int frequencyRate = 44100;
	internal Vector3[] vibrato;

	/// <summary>Each entry pulses the volume: x is the pulse period in seconds, y the volume left at its trough (0..1).</summary>
	public LeanAudioOptions setVibrato(Vector3[] vibrato)
	{
		this.vibrato = vibrato;
		return this;
	}

	/// <summary>The sample rate of the clip made.</summary>
	public LeanAudioOptions setFrequency(int frequencyRate)
	{
		this.frequencyRate = frequencyRate;
		return this;
	}
}

public class LeanAudio
{
	private static int clipCount;

	/// <summary>
	/// The clip lasts as long as the volume curve. At each moment the volume curve gives the loudness and the
	/// frequency curve the length in seconds of one wave, so a rising curve sweeps the pitch down.
	/// </summary>
	public static AudioClip createAudio(AnimationCurve volume, AnimationCurve frequency, LeanAudioOptions options)
	{
		if (options == null)
		{
			options = new LeanAudioOptions();
		}
		int rate = Mathf.Max(1, options.frequencyRate);
		float duration = volume.length > 0 ? volume[volume.length - 1].time : 0f;
		int count = Mathf.Max(1, Mathf.CeilToInt(duration * rate));
		float[] samples = new float[count];
		float step = 1f / rate;
		float phase = 0f;
		for (int i = 0; i < count; i++)
		{
			float t = i * step;
			float wave = Mathf.Max(frequency.Evaluate(t), step * 2f);
			phase += step / wave;
			float loudness = volume.Evaluate(t);
			if (options.vibrato != null)
			{
				foreach (Vector3 v in options.vibrato)
				{
					if (v.x > 0f)
					{
						float pulse = Mathf.Abs(Mathf.Sin(Mathf.PI * t / v.x));
						loudness *= v.y + (1f - v.y) * pulse;
					}
				}
			}
			samples[i] = Mathf.Clamp(loudness * Mathf.Sin(2f * Mathf.PI * phase), -1f, 1f);
		}
		clipCount++;
		AudioClip clip = AudioClip.Create("LeanAudio" + clipCount, count, 1, rate, false);
		clip.SetData(samples, 0);
		return clip;
	}

	/// <summary>Plays the clip on a new object at position, which is destroyed when the clip has played.</summary>
	public static AudioSource playClipAt(AudioClip clip, Vector3 position)
	{
		GameObject go = new GameObject("LeanAudio " + clip.name);
		go.transform.position = position;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.Play();
		Object.Destroy(go, clip.length);
		return source;
	}
}
