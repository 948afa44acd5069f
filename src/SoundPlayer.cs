/*
 * Plays named sound effects. Start registers each effect under a key with its resource name under
 * Resources/SE and its volume. playSE loads the clip on first use and gives each effect its own
 * GameObject and AudioSource. A repeat call while the effect's flag is set stops that source and
 * restarts it, so an effect cuts off instead of layering. Update counts curtime down by deltaTime
 * to clear the flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayer : MonoBehaviour
{
	/// <summary>
	/// Per-effect state. playSE looks effects up by dictionary key, not by name; the "beam" entry,
	/// for example, carries the name "laser".
	/// </summary>
	private class SE
	{
		public string resourcename;			//SE名
		public string name;					//SEの名称
		public AudioClip clip;				//オーディオクリップ
		public float volume;				//音量
		public bool flag;					//再生中判定
		public float curtime;				//再生時間

		public GameObject seplayer;			//SE再生オブジェクト
		public AudioSource source;			//SE再生クラス

		public SE(string resourcename, string name, float volume)
		{
			this.resourcename = resourcename;
			this.name = name;
			this.volume = volume;
			flag = false;
		}
	}

	private static SoundPlayer mInstance;									//インスタンス
	private AudioSource audioSource;										//オーディオソース
	private Dictionary<string, SE> audioClips = new Dictionary<string,SE>();	//ファイル名とID(SEの名称を使用)

	/// <summary>
	/// Dictionary.Add throws on a repeated key, so keys must stay distinct. Until this Start has
	/// run the table is empty, and playSE returns false for every name.
	/// </summary>
	public void Start()
	{
		//SE再生リストに音を追加
		//音追加方法は上から順に
		//1番目...ゲーム内リソースファイル名
		//2番目...登録名
		//3番目...音量
		//を入力
		audioClips.Add("shot", new SE("gun29", "shot", 0.05f));
		audioClips.Add("hit", new SE("gun00", "hit", 0.1f));
		audioClips.Add("smallexplosion", new SE("SE_smallexplosion", "smallexplosion", 0.3f));
		audioClips.Add("middleexplosion", new SE("bom36", "middleexplosion", 0.3f));
		audioClips.Add("bigexplosion", new SE("bom16", "bigexplosion", 0.4f));
		audioClips.Add("bigfire", new SE("bom14", "bigfire", 0.4f));
		audioClips.Add("beam", new SE("mecha15", "laser", 0.3f));
		audioClips.Add("lasercharge", new SE("mecha13_d", "lasercharge", 0.2f));
		audioClips.Add("bom", new SE("power09", "bom", 0.3f));
		audioClips.Add("bossexplosion", new SE("bom13_b", "bossexplosion", 0.4f));
		audioClips.Add("warning", new SE("alarm01", "warning", 0.2f));
		audioClips.Add("fire", new SE("don03", "fire", 0.2f));
		audioClips.Add("hugeexplosion", new SE("bom11", "hugeexplosion", 0.5f));
		audioClips.Add("jingle", new SE("game_maoudamashii_9_jingle02", "jingle", 0.3f));
		audioClips.Add("wake", new SE("freeze04", "wake", 0.3f));
		audioClips.Add("extend", new SE("power32", "extend", 0.3f));
		audioClips.Add("title", new SE("cursor25", "title", 0.5f));
		audioClips.Add("cursor", new SE("cursor19", "cursor", 0.2f));
		audioClips.Add("decide", new SE("cursor24", "decide", 0.4f));
		audioClips.Add("accel", new SE("mecha23_c", "accel", 0.4f));
		audioClips.Add("launch", new SE("warp01", "launch", 0.7f));
		audioClips.Add("score", new SE("cursor12", "score", 0.4f));
		audioClips.Add("laser", new SE("mecha20", "laser", 0.3f));
		audioClips.Add("missile", new SE("burst00", "missile", 0.2f));
		audioClips.Add("child", new SE("gas02", "child", 0.4f));
		audioClips.Add("shot01", new SE("shoot13", "shot01", 0.3f));
		audioClips.Add("move", new SE("gun10", "move", 0.3f));
		audioClips.Add("shot02", new SE("gun18_a", "shot02", 0.2f));
		audioClips.Add("shot03", new SE("shoot09", "shot03", 0.2f));
	}
	
	/// <summary>
	/// Creates a new SoundPlayer object on first access if none is stored; the sound table fills
	/// only when that object's Start runs.
	/// </summary>
	public static SoundPlayer Instance
	{
		get
		{
			if (mInstance == null)
			{
				var go = new GameObject ("SoundPlayer");
				mInstance = go.AddComponent<SoundPlayer> ();
			}
			
			return mInstance;
		}
	}
	
	//SEの再生
	public bool playSE(string seName)
	{
		// Unknown names return false without any effect.
		if(!audioClips.ContainsKey(seName))
		{
			return false;
		}
	
		SE se = audioClips[seName];
		if(audioClips[seName].clip == null)
		{
			// For example, "shot" loads "SE/gun29". If loading fails, clip stays null, so the next
			// call tries again.
			audioClips[seName].clip = Resources.Load("SE/" + se.resourcename) as AudioClip;
			
			if(audioClips[seName].clip == null)
			{
				Debug.Log("SE Not Found");
				return false;
			}
		}
		
		//再生に必要なオーディオソースとインスタンスの作成
		if(audioClips[seName].seplayer == null)
		{
			// Built once per effect. If the object is destroyed, the null check makes the next
			// call build a new one.
			audioClips[seName].seplayer = new GameObject(seName);
			audioClips[seName].source = audioClips[seName].seplayer.AddComponent<AudioSource>();
			audioClips[seName].source.clip = audioClips[seName].clip;
			audioClips[seName].source.volume = audioClips[seName].volume;
		}
		
		//重複を減らす処理
		if(!audioClips[seName].flag)
		{
			audioClips[seName].flag = true;
			audioClips[seName].curtime = audioClips[seName].clip.length;
			audioClips[seName].source.Play();
			return true;
		} else {
			// Stopping first makes a repeated effect restart from its beginning on the same
			// source.
			audioClips[seName].source.Stop();
			audioClips[seName].curtime = audioClips[seName].clip.length;
			audioClips[seName].source.Play();
			return true;
		}
	}

	//再生中判定
	private void Update()
	{
		// curtime starts at the clip length on each play; the flag only decides which branch
		// playSE takes.
		foreach(SE se in audioClips.Values)
		{
			if(se.flag == true)
			{
				se.curtime -= Time.deltaTime;
				if (se.curtime <= 0)
				{
					se.flag = false;
				}
			}
		}
	}
}
