/*
 * On start, downloads an MPEG clip from a fixed text-to-speech URL, raises every sample by 9
 * percent with clamping to [-1, 1], writes the samples back and plays the clip once on this
 * object's AudioSource.
 */
using UnityEngine;
using System.Collections;

public class XTextToSpeak: MonoBehaviour {
	IEnumerator Start () {
        WWW www = new WWW("http://translate.google.com/translate_tts?ie=utf-8&tl=en&q=Like");
        yield return www;
        AudioSource aSource = GetComponent<AudioSource>();
        AudioClip ac = www.GetAudioClip(false, false, AudioType.MPEG);
        float[] waveform = new float[ac.samples*ac.channels];
        ac.GetData(waveform, 0);
        for (int i = 0; i < waveform.Length; i++)
        {
            waveform[i] *= 1.09f;
            waveform[i] = Mathf.Clamp(waveform[i], -1f, 1f);
        }
        ac.SetData(waveform, 0);
        aSource.PlayOneShot(ac);
	}
}
