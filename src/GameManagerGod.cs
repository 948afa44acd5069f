/*
 * Static state shared across scenes: per-mode high scores, start stage, furthest stage and mode
 * flags. SetFullScreen toggles between an 800x600 window and fullscreen.
 */
using UnityEngine;

public static class GameManagerGod
{
	public static int HISCORE;
	public static int HISCORE_ASSIST;
	public static int HISCORE_ORIGINAL;
	public static int STARTSTAGE = 1;
	public static int MAXSTAGE = 1;
	public static bool DEBUG;
	public static bool ASSIST;

	//ゲーム内での手動フルスクリーン切り替え
	public static void SetFullScreen()
	{
		if (Screen.fullScreen)
		{
			Screen.SetResolution(800,600,false);
		} else {
			Resolution[] ress = Screen.resolutions;
			int width = 0, height = 0;
			foreach(Resolution res in ress)
			{
				// Picks the tallest listed resolution; the width comes from the first entry with
				// that height.
				if (height < res.height)
				{
					height = res.height;
					width = res.width;
				}
			}
			Screen.SetResolution(width, height, true);
		}
	}
}
