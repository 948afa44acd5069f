/*
 * Draws a 100x100 Start button at the top left that loads scene 1 when clicked.
 */
using UnityEngine;

public class LoadButtun : MonoBehaviour
{
	private void OnGUI()
	{
		if(GUI.Button(new Rect(0,0,100,100),"Start"))
		{
			Application.LoadLevel(1);
		}
	}
}
