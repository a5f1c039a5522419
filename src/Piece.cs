/*
 * Implements one sliding tile. It remembers its solved cell (origX, origY) and its current cell,
 * and maps its own slice of the shared picture onto its material. It moves by updating Game's
 * occupancy grid through MoveInto. Shuffle moves tiles instantly via TryMove, while a mouse click
 * animates the move and checks for a win once the tile lands.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Piece : MonoBehaviour
{
	public int x;

	public int y;

	public int origX;

	public int origY;

	public float lerpTime;

	public Piece()
	{
		x = 0;
		y = 0;
		origX = 0;
		origY = 0;
		lerpTime = 0.5f;
	}

	public virtual void Place(int xx, int yy)
	{
		x = xx;
		y = yy;
		origX = xx;
		origY = yy;
		Material material = renderer.material;
		Game instance = Game.instance;
		float cellWidth = 1f / (float)instance.sizeX;
		float cellHeight = 1f / (float)instance.sizeY;
		// A negative scale with offset (x + 1) / size samples the slice backwards, from (x + 1) /
		// size down to x / size. On a 3 x 3 board, tile (0, 0) uses offset 1/3 and scale -1/3.
		material.mainTextureOffset = checked(new Vector2((float)(x + 1) * cellWidth, (float)(y + 1) * cellHeight));
		material.mainTextureScale = new Vector2(cellWidth * -1, cellHeight * -1);
		transform.localPosition = new Vector3((float)x * 10f, (float)0, (float)y * 10f);
	}

	/// <summary>
	/// Directions are 0 for -x, 1 for +x, 2 for -y and 3 for +y; any other value gives 0 on both
	/// axes.
	/// </summary>
	public static int DirToX(int dir)
	{
		if (dir == 0)
		{
			return -1;
		}
		if (dir == 1)
		{
			return 1;
		}
		return 0;
	}

	public static int DirToY(int dir)
	{
		if (dir == 2)
		{
			return -1;
		}
		if (dir == 3)
		{
			return 1;
		}
		return 0;
	}

	public virtual bool CanMove(int dir)
	{
		Game instance = Game.instance;
		int dx = DirToX(dir);
		int dy = DirToY(dir);
		return checked(instance.IsEmpty(x + dx, y + dy));
	}

	/// <summary>
	/// Only one cell is empty, so at most one direction can succeed; returns -1 when no neighbour
	/// is free.
	/// </summary>
	public virtual int FindMoveDir()
	{
		if (CanMove(0))
		{
			return 0;
		}
		if (CanMove(1))
		{
			return 1;
		}
		if (CanMove(2))
		{
			return 2;
		}
		if (CanMove(3))
		{
			return 3;
		}
		return -1;
	}

	public virtual bool TryMove(int dir)
	{
		Game instance = Game.instance;
		int dx = DirToX(dir);
		int dy = DirToY(dir);
		if (checked(instance.IsEmpty(x + dx, y + dy)))
		{
			checked
			{
				MoveInto(x + dx, y + dy, true);
			}
			return true;
		}
		return false;
	}

	public virtual bool TryMove()
	{
		if (TryMove(0))
		{
			return true;
		}
		if (TryMove(1))
		{
			return true;
		}
		if (TryMove(2))
		{
			return true;
		}
		if (TryMove(3))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Frees the old cell before claiming the new one, and logs an inconsistent grid without
	/// stopping. Passing updatePos as false leaves the transform for the caller's animation to
	/// move.
	/// </summary>
	public virtual void MoveInto(int xx, int yy, bool updatePos)
	{
		Game instance = Game.instance;
		if (instance.IsEmpty(x, y))
		{
			Debug.LogError("Moving piece from an empty?");
		}
		instance.SetEmpty(x, y, true);
		x = xx;
		y = yy;
		if (updatePos)
		{
			transform.localPosition = new Vector3((float)x * 10f, (float)0, (float)y * 10f);
		}
		if (!instance.IsEmpty(x, y))
		{
			Debug.LogError("Moving piece into occupied?");
		}
		instance.SetEmpty(x, y, false);
	}

	public virtual int OnMouseDown()
	{
		int dir = FindMoveDir();
		int result = 0;
		if (dir < 0)
		{
			result = 0;
		}
		else
		{
			StartCoroutine(AnimatedMove(dir));
		}
		return result;
	}

	public virtual void OnMouseOver()
	{
		int dir = FindMoveDir();
		Color color = ((dir >= 0) ? new Color(0.8f, 0.7f, 0.6f, 0.5f) : Color.gray);
		renderer.material.color = color;
	}

	public virtual void OnMouseExit()
	{
		renderer.material.color = Color.gray;
	}

	public virtual IEnumerator AnimatedMove(int dir)
	{
		int dx = DirToX(dir);
		int dy = DirToY(dir);
		Vector3 fromPos = new Vector3((float)x, (float)0, (float)y) * 10f;
		Vector3 toPos = checked(new Vector3((float)(x + dx), (float)0, (float)(y + dy))) * 10f;
		// The grid changes before the animation runs, so hover colours and later clicks see the
		// new position at once.
		checked
		{
			MoveInto(x + dx, y + dy, false);
		}
		float t = 0f;
		while (t < lerpTime)
		{
			float step = Time.deltaTime;
			float p = Mathf.SmoothStep(0f, 1f, t / lerpTime);
			transform.localPosition = Vector3.Lerp(fromPos, toPos, p);
			t += step;
			yield return null;
		}
		// The loop ends before the eased value reaches 1, so the tile is snapped onto its target
		// here.
		transform.localPosition = toPos;
		if (Game.instance.CheckWin())
		{
			Application.LoadLevel("WinLevel");
		}
	}
}
