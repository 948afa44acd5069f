using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Music player created on demand as a singleton; tunes load from "BGM/" plus the name and play
/// looped, one at a time.
/// </summary>
public class BGMPlayer : MonoBehaviour
{
	private static BGMPlayer mInstance;										//インスタンス
	private AudioSource audioSource;										//オーディオソース
	private Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();	//読み込み済みのBGM

	public static BGMPlayer Instance
	{
		get
		{
			if (mInstance == null)
			{
				var go = new GameObject ("BGMPlayer");
				mInstance = go.AddComponent<BGMPlayer> ();
				mInstance.audioSource = go.AddComponent<AudioSource> ();
			}
			
			return mInstance;
		}
	}

	//BGMの再生
	public void playBGM(string bgmName)
	{
		if(!audioClips.ContainsKey(bgmName))
		{
			AudioClip clip = Resources.Load("BGM/" + bgmName) as AudioClip;
			if(clip == null)
			{
				Debug.Log("BGM Not Found");
				return;
			}
			audioClips.Add(bgmName, clip);
		}
		// A new tune ends a fade that is still running.
		StopCoroutine("FadeOut");
		audioSource.Stop();
		audioSource.clip = audioClips[bgmName];
		audioSource.loop = true;
		audioSource.volume = 1f;
		audioSource.Play();
	}

	//BGMのフェードアウト(time秒かけて音量を0にして止める)
	public void stopBGM(float time)
	{
		StopCoroutine("FadeOut");
		StartCoroutine("FadeOut", time);
	}

	//BGMの即時停止
	public void stopBGM()
	{
		StopCoroutine("FadeOut");
		audioSource.Stop();
	}

	private IEnumerator FadeOut(float time)
	{
		float volume = audioSource.volume;
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			audioSource.volume = volume * (1f - t / time);
			yield return null;
		}
		audioSource.volume = 0f;
		audioSource.Stop();
	}
}
