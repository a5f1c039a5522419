/*
 * Shows the chosen level's picture on a child renderer when the game ends, and offers a button
 * that goes back to the level menu scene.
 */
using System;
using UnityEngine;

[Serializable]
public class EndGame : MonoBehaviour
{
	public Renderer child;

	public virtual void Start()
	{
		GameParams gameParams = GameParams.instance;
		if (gameParams != null && child != null)
		{
			child.material.mainTexture = gameParams.tex;
		}
	}

	public virtual void OnGUI()
	{
		GUILayout.BeginArea(new Rect(5, 5, 100, 50), "Valio!", GUI.skin.window);
		if (GUILayout.Button("Dar! Dar!"))
		{
			Application.LoadLevel("ChooseLevel");
		}
		GUILayout.EndArea();
	}
}
