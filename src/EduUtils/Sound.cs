using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
	/// <summary>Plays clips by layer ("SFX", "VOICE") through AudioSources on its one GameObject.</summary>
	public class SoundManager : MonoBehaviour
	{
		static SoundManager instance;
		readonly List<SoundLayer> layers = new List<SoundLayer>();

		/// <summary>Drops the old manager and its sounds.</summary>
		public static void reset()
		{
			if (instance != null)
			{
				instance.CleanUp();
				Destroy(instance.gameObject);
			}
			instance = null;
		}

		public static SoundManager getInstance()
		{
			if (instance == null)
				instance = new GameObject("SoundManager").AddComponent<SoundManager>();
			return instance;
		}

		/// <summary>Adds the clip to the layer (made on first use); null for no clip.</summary>
		public SoundClip addSound(AudioClip clip, string layer)
		{
			if (clip == null)
				return null;
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			var sound = new SoundClip(source);
			getLayerByName(layer).sounds.Add(sound);
			return sound;
		}

		public List<SoundClip> addSounds(AudioClip[] clips, string layer)
		{
			var list = new List<SoundClip>();
			foreach (AudioClip clip in clips)
				list.Add(addSound(clip, layer));
			return list;
		}

		public SoundLayer getLayerByName(string name)
		{
			foreach (SoundLayer l in layers)
				if (l.name == name)
					return l;
			var layer = new SoundLayer(name);
			layers.Add(layer);
			return layer;
		}

		public void Play(SoundClip sound)
		{
			if (sound != null)
				sound.Play();
		}

		public bool IsPlaying(SoundClip sound)
		{
			return sound != null && sound.IsPlaying;
		}

		/// <summary>Stops whatever is playing.</summary>
		public void CleanUp()
		{
			foreach (SoundLayer l in layers)
				foreach (SoundClip s in l.sounds)
					if (s != null)
						s.Stop();
		}
	}

	public class SoundLayer
	{
		public readonly string name;
		internal readonly List<SoundClip> sounds = new List<SoundClip>();

		internal SoundLayer(string name)
		{
			this.name = name;
		}

		/// <summary>The sound whose clip has that name, or null.</summary>
		public SoundClip getSoundByName(string clipName)
		{
			foreach (SoundClip s in sounds)
				if (s != null && s.Clip != null && s.Clip.name == clipName)
					return s;
			return null;
		}
	}

	/// <summary>A clip with its own AudioSource on the SoundManager's object.</summary>
	public class SoundClip
	{
		readonly AudioSource source;
		readonly AudioClip clip;

		internal SoundClip(AudioSource source)
		{
			this.source = source;
			clip = source.clip;
		}

		public AudioClip Clip
		{
			get { return clip; }
		}

		internal bool IsPlaying
		{
			get { return source != null && source.isPlaying; }
		}

		public void Play()
		{
			if (source != null)
				source.Play();
		}

		internal void Stop()
		{
			if (source != null && source.isPlaying)
				source.Stop();
		}
	}
}
