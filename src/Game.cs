/*
 * Builds the sliding puzzle from GameParams, spawning one Piece per cell except for a single
 * random empty cell, then scrambles the board with random legal moves. The field array is the
 * shared occupancy grid, indexed y * sizeX + x, where 0 means empty and 1 means occupied. Piece
 * reads and writes this grid through IsEmpty and SetEmpty, reaching it via the static instance.
 * Awake must run before Start, because Start gathers the spawned pieces with FindObjectsOfType
 * before it shuffles them.
 */
using System;
using UnityEngine;

[Serializable]
public class Game : MonoBehaviour
{
	public static Game instance;

	public int sizeX;

	public int sizeY;

	private int[] field;

	public GameObject piece;

	private Piece[] pieces;

	public Game()
	{
		sizeX = 3;
		sizeY = 3;
	}

	public virtual void Awake()
	{
		instance = this;
		Texture texture = null;
		GameParams gameParams = GameParams.instance;
		int i;
		bool found;
		int x;
		int y;
		if (gameParams != null)
		{
			sizeX = gameParams.sizeX;
			sizeY = gameParams.sizeY;
			texture = gameParams.tex;
			// Pieces sit 10 units apart, so the board centre is at (size - 1) * 5; for sizeX 3
			// that is 10, and the camera height becomes 30.
			float centreX = (float)(sizeX * 5) - 5f;
			Vector3 localPosition = camera.transform.localPosition;
			localPosition.x = centreX;
			camera.transform.localPosition = localPosition;
			float centreZ = (float)(sizeY * 5) - 5f;
			Vector3 localPosition2 = camera.transform.localPosition;
			localPosition2.z = centreZ;
			camera.transform.localPosition = localPosition2;
			float height = (float)(sizeX * 10);
			Vector3 localPosition3 = camera.transform.localPosition;
			localPosition3.y = height;
			camera.transform.localPosition = localPosition3;
		}
		field = new int[checked(sizeX * sizeY)];
		// Runs sizeX * sizeY - 1 times, so exactly one cell stays empty; a 3 x 3 board gets 8
		// pieces. A free cell is found by retrying random coordinates until an empty one comes up.
		for (i = 0; i < checked(sizeX * sizeY - 1); i = checked(i + 1))
		{
			found = false;
			x = 0;
			y = 0;
			while (!found)
			{
				x = UnityEngine.Random.Range(0, sizeX);
				y = UnityEngine.Random.Range(0, sizeY);
				int[] array = field;
				if (array[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, checked(y * sizeX + x))] == 0)
				{
					found = true;
				}
			}
			int[] array2 = field;
			array2[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array2, checked(y * sizeX + x))] = 1;
			GameObject tileObject = (GameObject)UnityEngine.Object.Instantiate(piece);
			if (texture != null)
			{
				tileObject.renderer.material.mainTexture = texture;
			}
			Piece tile = (Piece)tileObject.GetComponent(typeof(Piece));
			tile.Place(x, y);
		}
	}

	public virtual void Start()
	{
		pieces = (Piece[])UnityEngine.Object.FindObjectsOfType(typeof(Piece));
		Shuffle();
	}

	/// <summary>
	/// Cells outside the board count as not empty, and that is what keeps pieces from moving off
	/// the edge.
	/// </summary>
	public virtual bool IsEmpty(int x, int y)
	{
		if (x < 0)
		{
			return false;
		}
		if (!(x < sizeX))
		{
			return false;
		}
		if (y < 0)
		{
			return false;
		}
		if (!(y < sizeY))
		{
			return false;
		}
		int[] array = field;
		int cell = array[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, checked(y * sizeX + x))];
		return cell == 0;
	}

	public virtual void SetEmpty(int x, int y, bool empty)
	{
		int[] array = field;
		int index = Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, checked(y * sizeX + x));
		int value;
		if (empty)
		{
			value = 0;
		}
		else
		{
			value = 1;
		}
		array[index] = value;
	}

	public virtual void Shuffle()
	{
		int rounds = 0;
		// Runs at least 100 rounds and keeps going while the board still looks solved. Each round
		// tries up to 100 random piece and direction pairs and stops at the first legal move.
		while (rounds < 100 || CheckWin())
		{
			int tries = 0;
			checked
			{
				while (true)
				{
					if (!(tries < 100))
					{
						break;
					}
					Piece[] array = pieces;
					if (array[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, UnityEngine.Random.Range(0, pieces.Length))].TryMove(UnityEngine.Random.Range(0, 4)))
					{
						break;
					}
					tries++;
				}
				rounds++;
			}
		}
	}

	public virtual bool CheckWin()
	{
		Piece[] array = pieces;
		checked
		{
			for (int i = 0; i < array.Length; i++)
			{
				Piece tile = array[i];
				if (!(tile.x == tile.origX))
				{
					return false;
				}
				if (!(tile.y == tile.origY))
				{
					return false;
				}
			}
			return true;
		}
	}

	public virtual void OnGUI()
	{
		GUILayout.BeginArea(new Rect(5, 5, 100, 50), "Per sunku?", GUI.skin.window);
		if (GUILayout.Button("Jo."))
		{
			Application.LoadLevel("ChooseLevel");
		}
		GUILayout.EndArea();
	}
}
