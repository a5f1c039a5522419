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
		// Set before any Piece.Place call, because Place reads Game.instance for the grid size.
		instance = this;
		Texture texture = null;
		GameParams val = GameParams.instance;
		int num;
		bool flag;
		int num2;
		int num3;
		// Without GameParams, the inspector or default size (3x3) is kept and the camera stays
		// where it is.
		if (val != null)
		{
			sizeX = val.sizeX;
			sizeY = val.sizeY;
			texture = val.tex;
			// Tiles are 10 units apart, so the grid centre is (size - 1) * 5. For example, 3
			// columns give x = 10.
			float num4 = (float)(sizeX * 5) - 5f;
			Vector3 localPosition = camera.transform.localPosition;
			localPosition.x = num4;
			camera.transform.localPosition = localPosition;
			float num5 = (float)(sizeY * 5) - 5f;
			Vector3 localPosition2 = camera.transform.localPosition;
			localPosition2.z = num5;
			camera.transform.localPosition = localPosition2;
			// Height grows with the width; 3 columns put the camera at y = 30.
			float num6 = (float)(sizeX * 10);
			Vector3 localPosition3 = camera.transform.localPosition;
			localPosition3.y = num6;
			camera.transform.localPosition = localPosition3;
		}
		field = new int[checked(sizeX * sizeY)];
		// One tile fewer than cells, so exactly one cell stays empty.
		for (num = 0; num < checked(sizeX * sizeY - 1); num = checked(num + 1))
		{
			flag = false;
			num2 = 0;
			num3 = 0;
			// Keeps drawing random cells until it hits a free one. It always ends, because at
			// least one cell is still free.
			while (!flag)
			{
				num2 = UnityEngine.Random.Range(0, sizeX);
				num3 = UnityEngine.Random.Range(0, sizeY);
				int[] array = field;
				if (array[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, checked(num3 * sizeX + num2))] == 0)
				{
					flag = true;
				}
			}
			int[] array2 = field;
			array2[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array2, checked(num3 * sizeX + num2))] = 1;
			GameObject obj = (GameObject)UnityEngine.Object.Instantiate(piece);
			if (texture != null)
			{
				obj.renderer.material.mainTexture = texture;
			}
			Piece obj2 = (Piece)obj.GetComponent(typeof(Piece));
			// The random cell becomes the tile's home, so the empty cell of the solved picture is
			// random too.
			obj2.Place(num2, num3);
		}
	}

	public virtual void Start()
	{
		// Runs in Start so that every tile created in Awake is found.
		pieces = (Piece[])UnityEngine.Object.FindObjectsOfType(typeof(Piece));
		Shuffle();
	}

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
		int num = array[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, checked(y * sizeX + x))];
		return num == 0;
	}

	public virtual void SetEmpty(int x, int y, bool empty)
	{
		int[] array = field;
		int num = Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, checked(y * sizeX + x));
		int num2;
		if (empty)
		{
			num2 = 0;
		}
		else
		{
			num2 = 1;
		}
		array[num] = num2;
	}

	public virtual void Shuffle()
	{
		int num = 0;
		// Makes at least 100 outer rounds, and keeps going while the board still looks solved.
		while (num < 100 || CheckWin())
		{
			int num2 = 0;
			checked
			{
				// Gives up to 100 random tile and direction attempts per round. A round with no
				// successful move still counts.
				while (true)
				{
					if (!(num2 < 100))
					{
						break;
					}
					Piece[] array = pieces;
					if (array[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, UnityEngine.Random.Range(0, pieces.Length))].TryMove(UnityEngine.Random.Range(0, 4)))
					{
						break;
					}
					num2++;
				}
				num++;
			}
		}
	}

	public virtual bool CheckWin()
	{
		Piece[] array = pieces;
		checked
		{
			// Solved only when every tile is on its home cell. The empty cell follows from that.
			for (int i = 0; i < array.Length; i++)
			{
				Piece obj = array[i];
				if (!(obj.x == obj.origX))
				{
					return false;
				}
				if (!(obj.y == obj.origY))
				{
					return false;
				}
			}
			return true;
		}
	}

	public virtual void OnGUI()
	{
		GUILayout.BeginArea(new Rect((float)5, (float)5, (float)100, (float)50), "Per sunku?", GUI.skin.window);
		if (GUILayout.Button("Jo."))
		{
			Application.LoadLevel("ChooseLevel");
		}
		GUILayout.EndArea();
	}
}
