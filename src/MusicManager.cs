/*
 * Plays layered music as a chain of sections, each a set of clips started together on parallel
 * channels. After a wait, each section lasts sectionMeasures measures, then the music randomly
 * backtracks, advances or repeats. Stepping past the last section starts a random silence, after
 * which section 0 plays again. Channel volumes set from outside carry over into later sections.
 */
using UnityEngine;

[System.Serializable]
public class MusicSection {

	public AudioClip[] clips;
	public float advanceProbability;
	public float backtrackProbability;

}

public class MusicManager : MonoBehaviour {

	public MusicSection[] sections;
	public float bpm;
	public float signature;
	public float sectionMeasures;
	public float minWaitTime;
	public float maxWaitTime;

	private float _sectionTime = 100f;
	private int _sectionIndex;
	private bool _waiting;
	private float _waitTimeLeft;
	private float[] _volumes;
	private AudioSource[,] _audioSources;

	void Start() {
		_waiting = true;
		_waitTimeLeft = 0f;
		float maxChannel = 0;
		foreach (MusicSection sec in sections) {
			maxChannel = Mathf.Max(maxChannel, sec.clips.Length);
		}
		_volumes = new float[(int)maxChannel];
		// Sources are indexed by section and channel, so starting one section never reassigns
		// another section's sources.
		_audioSources = new AudioSource[sections.Length, (int)maxChannel];
		for (int i = 0 ; i < maxChannel ; i++) {
			_volumes[i] = 1f;
			for (int j = 0 ; j < sections.Length ; j++) {
				_audioSources[j, i] = gameObject.AddComponent<AudioSource>();
			}
		}
	}

	public void setVolume(int argChannel, float argVolume) {
		if (argChannel >= 0 && argChannel < _volumes.Length) {
			_volumes[argChannel] = argVolume;
			for (int i = 0 ; i < sections.Length ; i++) {
				_audioSources[i, argChannel].volume = argVolume;
			}
		}
	}

	private void playSection(int argSectionIndex) {
		_sectionIndex = argSectionIndex;
		_sectionTime = 0f;
		for (int i = 0 ; i < _volumes.Length && i < sections[argSectionIndex].clips.Length ; i++) {
			AudioClip c = sections[argSectionIndex].clips[i];
			if (c != null) {
				AudioSource source = _audioSources[argSectionIndex, i];
				source.clip = c;
				source.volume = _volumes[i];
				source.Play();
			}
		}
	}

	void Update () {
		if (_waiting) {
			_waitTimeLeft -= Time.deltaTime;
			if (_waitTimeLeft <= 0f) {
				_waiting = false;
				playSection(0);
			}
			return;
		}
		// Progress is counted in section lengths. With bpm 120, signature 4 and sectionMeasures 4,
		// a section lasts 8 seconds.
		_sectionTime += Time.deltaTime * bpm / 60f / signature / sectionMeasures;
		if (_sectionTime >= 1f) {
			float r = Random.value;
			// If r is below backtrackProbability, the music steps back, never below 0. If r falls
			// in the top advanceProbability of the range, it steps forward. Anything in between
			// repeats the section.
			if (r < sections[_sectionIndex].backtrackProbability) {
				_sectionIndex = Mathf.Max(_sectionIndex - 1, 0);
			} else if (1f - r < sections[_sectionIndex].advanceProbability) {
				_sectionIndex++;
			}
			if (_sectionIndex < sections.Length) {
				playSection(_sectionIndex);
			} else {
				_waiting = true;
				// The silence is uniform between minWaitTime and maxWaitTime.
				_waitTimeLeft = Random.value * (maxWaitTime - minWaitTime) + minWaitTime;
			}
		}
	}

}
