using System;
using UnityEngine;

[Serializable]
public class GameParams : MonoBehaviour
{
	/// <summary>
	/// Single global holder of the menu choices. The latest Awake wins.
	/// </summary>
	public static GameParams instance;

	public int sizeX;

	public int sizeY;

	public Texture tex;

	public GameParams()
	{
		sizeX = 3;
		sizeY = 3;
	}

	public virtual void Awake()
	{
		// Each menu visit brings a new copy; the older one is destroyed so that only the latest lives on.
		if (instance != null)
		{
			UnityEngine.Object.Destroy(instance.gameObject);
		}
		instance = this;
		// Kept alive across LoadLevel so the game scene can read the choices.
		UnityEngine.Object.DontDestroyOnLoad(this);
	}
}
