/*
 * Runs a whole play session from Start: it picks the high score for the current mode, places the
 * background and player, then goes through stages STARTSTAGE to 5. For each stage it spawns the
 * numbered wave prefabs from Resources, warns before the boss wave and waits for flag_clear to
 * turn false. It then pays clear bonuses and saves. Child objects act as the GUI: child 0 shows
 * the stage title, 1 to 3 the bonus lines, 4 game over and 5 the warning.
 */
using UnityEngine;
using System.Collections;

public class Emitter : MonoBehaviour
{
	public string stagename;						//ステージ名
	public int score;								//得点
	private BGMPlayer bgm;							//BGM再生クラス
	private SoundPlayer se;							//SE再生クラス
	private int stage = 1;							//現在のステージ
	/// <summary>
	/// addScore grants one life when the score crosses this line and then raises it by 1,500,000;
	/// for example, 1,490,000 plus 20,000 crosses it, and the next line is 3,000,000.
	/// </summary>
	private int thresh = 1500000;					//残機が増える基準値
	private bool is_gameover;						//ゲームオーバー判定
	public GameObject player;						//プレイヤーオブジェクト
	public int zanki = 2;							//残機数
	/// <summary>
	/// Indexed by stage-1; a value of N means waves 0 to N-1 run as usual and wave N is the boss
	/// wave.
	/// </summary>
	public int[] countmax = new int[5];				//各ステージのウェーブ数
	public bool flag_clear = true;					//クリア判定
	public bool flag_nomiss = true;					//ノーミス判定
	public GameObject[] background = new GameObject[5];	//背景素材
	public GameObject lastanim;						//最後に生成されるアニメーション

	private IEnumerator Start()
	{
		//以前のプレイデータをロード
		Time.timeScale = 1;
		if (GameManagerGod.ASSIST)
		{
			GameManagerGod.HISCORE = GameManagerGod.HISCORE_ASSIST;
		} else {
			GameManagerGod.HISCORE = GameManagerGod.HISCORE_ORIGINAL;
		}

		//ゲーム開始
		bgm = BGMPlayer.Instance;
		se = SoundPlayer.Instance;
		stage = GameManagerGod.STARTSTAGE;
		Instantiate(background[stage-1], new Vector3(0,0,0.5f), Quaternion.identity);
		Cursor.visible = false;
		GameObject p = Instantiate(player, new Vector3(0,-2,0), Quaternion.identity) as GameObject;
		// Clear later looks up this same control type to read the bomb count.
		if (GameManagerGod.ASSIST)
		{
			p.AddComponent<PlayerAssist>();
		} else {
			p.AddComponent<Player>();
		}
		for (int i = stage; i <= 5; i++)
		{
			//ステージクリア判定、BGM再生、ステージ名出力
			flag_clear = true;
			flag_nomiss = true;
			bgm.playBGM("stage"+i.ToString()+"bgm");
			transform.GetChild(0).gameObject.SetActive(true);
			Set_StageSprite(i-1);
			StartCoroutine(Move_GUI(transform.GetChild(0), new Vector3(0,1,-0.5f)));
			yield return new WaitForSeconds(3);

			//各ステージ情報
			for (int j = 0; j <= countmax[i-1]; j++)
			{
				// Before the boss wave, child 5 and the warning sound show for 3.2 s, followed by
				// boss music, or last-boss music on stage 5.
				if (j == countmax[i-1])
				{
					transform.GetChild(5).gameObject.SetActive(true);
					se.playSE("warning");
					yield return new WaitForSeconds(3.2f);
					transform.GetChild(5).gameObject.SetActive(false);
					if (i != 5)
					{
						bgm.playBGM("bossbgm");
					} else {
						bgm.playBGM("lastbossbgm");
					}
				}
				// For example, stage 2 wave 3 loads "Wave/stage2/3"; if no prefab is found, that
				// wave is skipped with no wait.
				Object waveprefab = Resources.Load("Wave/stage" + i + "/" + j);
				if (waveprefab != null)
				{
					GameObject wave = Instantiate(waveprefab, transform.position, Quaternion.identity) as GameObject;
					float waittime = wave.GetComponent<Wave>().waittime;
					bool flag_fast = wave.GetComponent<Wave>().get_Flagfast;
					if (j == countmax[i-1] - 1)
					{
						bgm.stopBGM(wave.GetComponent<Wave>().waittime-1);
					}
					float t = 0;
					// When flag_fast is set, the wait ends early once the wave has destroyed
					// itself for lack of children.
					while (t < waittime)
					{
						if (flag_fast == true && wave == null)
						{
							break;
						}
						yield return new WaitForEndOfFrame();
						t += Time.deltaTime;
					}
				}
			}

			//ステージクリア
			while(flag_clear)
			{
				yield return new WaitForEndOfFrame();
			}
			// This point is reached only after flag_clear turns false; this class only ever sets
			// it true.
			bgm.stopBGM(1);
			yield return new WaitForSeconds(3);
			yield return StartCoroutine("Clear");
			// For example, with MAXSTAGE at 2, clearing stage 2 raises it to 3; clearing stage 1
			// leaves it unchanged.
			if (i >= GameManagerGod.MAXSTAGE && i < 5)
				GameManagerGod.MAXSTAGE++;
			DataSave();
			yield return new WaitForSeconds(3);
		}
		GameObject pla = GameObject.FindWithTag("Player");
		if (pla != null)
		{
			pla.SetActive(false);
			Instantiate(lastanim, pla.transform.position, Quaternion.identity);
		} else {
			Application.LoadLevel(0);
		}
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		// Fire1 only restarts after GameOver has set is_gameover; the time scale is restored
		// because GameOver froze it.
		if(Input.GetButtonDown("Fire1") && is_gameover == true)
		{
			Time.timeScale = 1;
			DataSave();
			Application.LoadLevel(0);
		}
		if(Input.GetKeyDown(KeyCode.Return))
		{
			GameManagerGod.SetFullScreen();
		}
	}

	//データの外部セーブ(最高ステージ、ハイスコア)
	private void DataSave()
	{
		// Writes MAXSTAGE as an Int32, then both high scores only when the score beats HISCORE.
		// OpenOrCreate does not truncate, so otherwise the earlier score bytes stay in the file.
		System.IO.FileStream fs = new System.IO.FileStream("save.dat",System.IO.FileMode.OpenOrCreate,System.IO.FileAccess.Write);
		System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
		
		if (bw!=null)
		{
			bw.Write(GameManagerGod.MAXSTAGE);
			if (GameManagerGod.HISCORE < score)
			{
				GameManagerGod.HISCORE = score;
				if (GameManagerGod.ASSIST)
				{
					GameManagerGod.HISCORE_ASSIST = GameManagerGod.HISCORE;
				} else {
					GameManagerGod.HISCORE_ORIGINAL = GameManagerGod.HISCORE;
				}
				bw.Write(GameManagerGod.HISCORE_ASSIST);
				bw.Write(GameManagerGod.HISCORE_ORIGINAL);
			}
		}
		bw.Close();
	}

	//GUIをスクリーン上で画面のセンターに動かす
	private IEnumerator Move_GUI(Transform tr, Vector3 target)
	{
		// Slides tr in from x=-10, slowing within 1 unit (0.5 away gives speed 5), holds for 1 s,
		// then speeds off until x reaches 10. Only x is driven, so tr's y and z must already match
		// target.
		Vector3 pos = tr.position;
		pos.x = -10;
		tr.position = pos;
		tr.GetComponent<Rigidbody2D>().velocity = Vector2.right * 10;
		float dist = 100;
		while(dist > 0.05f)
		{
			dist = Vector3.Distance(tr.position, target);
			if (dist < 1f)
			{
				tr.GetComponent<Rigidbody2D>().velocity = Vector2.right*dist*10;
			}
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForSeconds(1);
		while(tr.position.x < 10)
		{
			tr.GetComponent<Rigidbody2D>().velocity += Vector2.right*10*Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		tr.gameObject.SetActive(false);
	}

	//ステージクリアイベント(ボーナス加算など)
	private IEnumerator Clear()
	{
		// For example, 3 bombs, 2 lives and no miss add 15000 + 20000 + 10000 = 45000.
		int bom;
		if (GameManagerGod.ASSIST)
		{
			bom = FindObjectOfType<PlayerAssist>().bom;
		} else {
			bom = FindObjectOfType<Player>().bom;
		}
		transform.GetChild(1).gameObject.SetActive(true);
		transform.GetChild(1).GetComponent<SpriteFont>().SetText("BOMBER BONUS : 5000 × "+bom.ToString());
		addScore(5000*bom);
		StartCoroutine(Move_GUI(transform.GetChild(1), new Vector3(-2,3,-0.5f)));
		yield return new WaitForSeconds(0.2f);
		transform.GetChild(2).gameObject.SetActive(true);
		transform.GetChild(2).GetComponent<SpriteFont>().SetText("ZANKI BONUS : 10000 × "+zanki.ToString());
		addScore(zanki*10000);
		StartCoroutine(Move_GUI(transform.GetChild(2), new Vector3(-2,2,-0.5f)));
		yield return new WaitForSeconds(0.2f);
		string num_nomiss = flag_nomiss ? "10000" : "0";
		transform.GetChild(3).gameObject.SetActive(true);
		transform.GetChild(3).GetComponent<SpriteFont>().SetText("NO MISS BONUS : "+num_nomiss);
		if (flag_nomiss)
		{
			addScore(10000);
		}
		StartCoroutine(Move_GUI(transform.GetChild(3), new Vector3(-2,1,-0.5f)));
		yield return new WaitForSeconds(0.2f);
	}

	private void Set_StageSprite(int i)
	{
		Sprite[] stages = Resources.LoadAll<Sprite>("Sprite/stage");
		transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = stages[i];
	}

	//ゲームオーバーイベント(ゲームオーバー文字出力)
	public void GameOver()
	{
		// Time is frozen with timeScale 0, so Update's Fire1 check is what ends this state.
		DataSave();
		Time.timeScale = 0;
		transform.GetChild(4).gameObject.SetActive(true);
		is_gameover = true;
	}

	public void addScore(int point)
	{
		if (score < thresh && score + point >= thresh)
		{
			se.playSE("extend");
			zanki++;
			thresh += 1500000;
		}
		score += point;
	}
}
