using UnityEngine;

/// <summary>
/// Reads MAXSTAGE and then one high score from save.dat.
/// </summary>
public class SaveDataLoad : MonoBehaviour
{
	private void Start()
	{
		if(System.IO.File.Exists("save.dat"))
		{
			System.IO.FileStream fs = new System.IO.FileStream("save.dat",System.IO.FileMode.Open,System.IO.FileAccess.Read);
			System.IO.BinaryReader reader = new System.IO.BinaryReader(fs);
			
			if (reader!=null)
			{
				GameManagerGod.MAXSTAGE = reader.ReadInt32();
				// The second Int32 is the assist high score in DataSave's layout.
				GameManagerGod.HISCORE_ASSIST = reader.ReadInt32();
			}
			reader.Close();
		}
	}
}
