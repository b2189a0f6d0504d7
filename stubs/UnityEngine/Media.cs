// Stand-in for Unity's sound, animation and look components and the UI widgets: they keep their values; nothing is heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, spatialBlend, minDistance = 1;
		bool playing;
		/// <summary>
		/// The flag is never cleared, so isPlaying stays true after the clip's length, where
		/// Unity's turns false when a non-looping clip ends.
		/// </summary>
		public void Play() => playing = true;
		public bool isPlaying => playing && isActiveAndEnabled;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		string state;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
		public void Play(string stateName) => state = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) => this.state = state;
		public bool IsName(string name) => name == state;
	}

	public class Flare : Object { }

	public class Light : Behaviour
	{
		public Flare flare;
	}

	public class Sprite : Object { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text; }
	public class Slider : Behaviour { public float value; }
	public class Image : Behaviour { public Sprite sprite; }
}
