/*
 * Draws a centred menu where the player picks a picture and a difficulty, stores both in
 * GameParams and then loads the game scene.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelChooser : MonoBehaviour
{
	public Texture[] levels;

	private int index;

	private int diff;

	public LevelChooser()
	{
		index = 0;
		diff = 0;
	}

	public virtual void OnGUI()
	{
		int left = (Screen.width - 400) / 2;
		int top = (Screen.height - 280) / 2;
		GUILayout.BeginArea(new Rect(left, top, 400, 280), "Meniu", GUI.skin.window);
		GUILayout.Label("Kuris lygis?");
		index = GUILayout.SelectionGrid(index, levels, 3, GUILayout.Height((float)100));
		GUILayout.Label("Kaip sunku?");
		diff = GUILayout.SelectionGrid(diff, new string[4]
		{
			"Juokai", "Normaliai", "Ojoj!", "Ojojoj!"
		}, 4);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Gerai!"))
		{
			GameParams gameParams = GameParams.instance;
			// A difficulty index of 0 to 3 gives a square board with 2 to 5 cells per side; index
			// 1, for example, gives 3 x 3 with eight pieces.
			gameParams.sizeX = 2 + diff;
			gameParams.sizeY = 2 + diff;
			Texture[] array = levels;
			gameParams.tex = array[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, index)];
			Application.LoadLevel("GameLevel");
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
