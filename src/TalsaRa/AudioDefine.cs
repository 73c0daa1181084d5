/*
 * One sound SoundManager can play: its short name, clip and loop range; and a named group of them
 * (an asset, or built by SoundManager from the SoundDefine asset), the first being the group's main
 * (BGM) entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalsaRa
{
	[Serializable]
	public class AudioDefine
	{
		public string shortName;
		public AudioClip clip;
		public float loopSTime;
		public float loopETime;

		public AudioDefine(string shortName, AudioClip clip, float loopSTime, float loopETime)
		{
			this.shortName = shortName;
			this.clip = clip;
			this.loopSTime = loopSTime;
			this.loopETime = loopETime;
		}
	}

	public class AudioGroupDefine : ScriptableObject
	{
		public string groupName;

		[SerializeField]
		private List<AudioDefine> _audio = new List<AudioDefine>();

		public AudioDefine main
		{
			get { return _audio.Count > 0 ? _audio[0] : null; }
		}

		public AudioDefine FindWithShortName(string shortName)
		{
			return _audio.Find(x => x.shortName == shortName);
		}

		public AudioDefine FindWithClipName(string clipName)
		{
			return _audio.Find(x => x.clip != null && x.clip.name == clipName);
		}
	}
}
