/*
 * Plays the puzzle through Program's text commands, or through single Application.Frame calls
 * where a test watches a slide, and checks the Game and Piece state the levels leave live. Each
 * test begins with Program.Start, whose menu load destroys the last test's non-kept objects, but
 * the stub's lists and GUILayout fields are static and shared, hence the assembly-wide bar on
 * parallel runs. Board checks number cells y * sizeX + x and expect exactly one cell to read
 * empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	static Piece[] Tiles()
	{
		return (Piece[])UnityEngine.Object.FindObjectsOfType(typeof(Piece));
	}

	/// <summary>
	/// Grid 1 picks the board side, difficulty + 2 going by the tests below: 1 gives 3x3 with 8
	/// tiles, 2 gives 4x4 with 15; the picture grid is left as it is.
	/// </summary>
	static Game NewGame(int difficulty)
	{
		Program.Start();
		Program.Do("choose 1 " + difficulty);
		Program.Do("press Gerai!");
		return Game.instance;
	}

	static int EmptyCell(Game game)
	{
		// Single throws unless exactly one cell is empty; cell n is x = n % sizeX, y = n / sizeX,
		// so on 3x3 cell 5 is (2, 1).
		return Enumerable.Range(0, game.sizeX * game.sizeY).Single(cell => game.IsEmpty(cell % game.sizeX, cell / game.sizeX));
	}

	[Fact]
	public void MenuOpensTheGameWithTheChosenSizeAndPicture()
	{
		Program.Start();
		Program.Do("choose 0 2");
		Program.Do("choose 1 3");
		Assert.Contains("== Per sunku? ==", Program.Do("press Gerai!"));
		Assert.Equal(5, Game.instance.sizeX);
		Assert.Equal(5, Game.instance.sizeY);
		Assert.All(Tiles(), tile => Assert.Equal("miskas", tile.renderer.material.mainTexture.name));
	}

	[Fact]
	public void BoardCropsEachTileToItsHomeCellAndLeavesOneCellEmpty()
	{
		Game game = NewGame(2);
		Piece[] tiles = Tiles();
		// A 4x4 board has 16 cells, one of them empty, so 15 tiles, each with its own home cell.
		Assert.Equal(15, tiles.Length);
		Assert.Equal(15, tiles.Select(tile => tile.origY * 4 + tile.origX).Distinct().Count());
		int empty = EmptyCell(game);
		foreach (Piece tile in tiles)
		{
			Assert.NotEqual(empty, tile.y * 4 + tile.x);
			Assert.Equal(new Vector3(tile.x * 10, 0, tile.y * 10), tile.transform.localPosition);
			// Home (0, 0) gets offset 0.25 and scale -0.25, so the tile samples its picture from
			// 0.25 back to 0 on each axis.
			Assert.Equal(new Vector2((tile.origX + 1) / 4f, (tile.origY + 1) / 4f), tile.renderer.material.mainTextureOffset);
			Assert.Equal(new Vector2(-0.25f, -0.25f), tile.renderer.material.mainTextureScale);
		}
		Assert.Equal(new Vector3(15, 40, 15), game.camera.transform.localPosition);
	}

	[Fact]
	public void ShuffleLeavesAMixedBoardThatLegalMovesReach()
	{
		Game game = NewGame(1);
		Assert.False(game.CheckWin());
		// For each cell, the home of what stands there; the empty cell's home is the one that no tile has.
		int[] home = new int[9];
		int empty = EmptyCell(game);
		int emptyHome = Enumerable.Range(0, 9).Except(Tiles().Select(tile => tile.origY * 3 + tile.origX)).Single();
		home[empty] = emptyHome;
		foreach (Piece tile in Tiles())
		{
			home[tile.y * 3 + tile.x] = tile.origY * 3 + tile.origX;
		}
		int swaps = 0;
		for (int i = 0; i < 9; i++)
		{
			// Cycle sort: each swap puts one value at its own index, so a cycle of k cells costs k
			// - 1 swaps; e.g. homes 1, 2, 0 take two.
			while (home[i] != i)
			{
				int j = home[i];
				home[i] = home[j];
				home[j] = j;
				swaps++;
			}
		}
		// Each slide swaps the empty cell with a neighbour, so the swaps and the empty cell's walk agree in parity.
		Assert.Equal((Math.Abs(empty % 3 - emptyHome % 3) + Math.Abs(empty / 3 - emptyHome / 3)) % 2, swaps % 2);
	}

	[Fact]
	public void PointingHighlightsMovableTilesAndAClickSlidesOnlyThoseIntoTheEmptyCell()
	{
		Game game = NewGame(1);
		Piece mover = Tiles().First(tile => tile.FindMoveDir() >= 0);
		Piece stuck = Tiles().First(tile => tile.FindMoveDir() < 0);
		Program.Do($"hover {stuck.x} {stuck.y}");
		Assert.Equal(Color.gray, stuck.renderer.material.color);
		int empty = EmptyCell(game);
		Vector3[] before = Tiles().Select(tile => tile.transform.localPosition).ToArray();
		Program.Do($"click {stuck.x} {stuck.y}");
		Assert.Equal(before, Tiles().Select(tile => tile.transform.localPosition));
		Assert.Equal(empty, EmptyCell(game));
		Program.Do($"hover {mover.x} {mover.y}");
		Assert.Equal(new Color(0.8f, 0.7f, 0.6f, 0.5f), mover.renderer.material.color);
		Vector3 from = mover.transform.localPosition;
		Vector3 to = new Vector3(empty % 3 * 10, 0, empty / 3 * 10);
		int cell = mover.y * 3 + mover.x;
		// The click frame starts the slide but leaves the tile in place; the next frame moves it
		// part-way, and the loop runs until the slide's coroutine ends on the old empty cell.
		Application.click = true;
		Assert.True(Application.Frame());
		Assert.Equal(from, mover.transform.localPosition);
		Assert.True(Application.Frame());
		Assert.NotEqual(from, mover.transform.localPosition);
		Assert.NotEqual(to, mover.transform.localPosition);
		while (Application.Frame())
		{
		}
		Assert.Equal(to, mover.transform.localPosition);
		Assert.Equal(empty, mover.y * 3 + mover.x);
		Assert.Equal(cell, EmptyCell(game));
	}

	[Fact]
	public void SolvingTheBoardShowsTheWholePictureAndDarDarGoesBackToTheMenu()
	{
		Program.Start();
		Program.Do("choose 0 1");
		Program.Do("choose 1 0");
		Program.Do("press Gerai!");
		// Cells round the 2x2 board, as y * 2 + x; the empty cell walks round them in one direction.
		int[] ring = { 0, 1, 3, 2 };
		// A 2x2 board with three tiles has 12 arrangements reachable by slides, and walking the
		// gap one way round the ring passes through all of them, so within 12 slides the solved
		// board comes up.
		for (int slides = 0; slides < 12 && UnityEngine.Object.FindObjectsOfType(typeof(EndGame)).Length == 0; slides++)
		{
			// Clicking the ring cell after the gap slides its tile into the gap.
			int next = ring[(Array.IndexOf(ring, EmptyCell(Game.instance)) + 1) % 4];
			Program.Do($"click {next % 2} {next / 2}");
		}
		EndGame end = (EndGame)UnityEngine.Object.FindObjectsOfType(typeof(EndGame)).Single();
		Assert.Equal("jura", end.child.material.mainTexture.name);
		Assert.Equal(new Vector2(1, 1), end.child.material.mainTextureScale);
		Assert.Contains("== Meniu ==", Program.Do("press Dar! Dar!"));
	}

	[Fact]
	public void GivingUpGoesBackToTheMenuAndTheNextGameHasOnlyItsOwnTiles()
	{
		NewGame(3);
		Assert.Contains("== Meniu ==", Program.Do("press Jo."));
		Assert.Empty(Tiles());
		// ChooseLevel makes a new GameParams on each menu load, yet only one may remain live.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GameParams)));
		Program.Do("choose 1 0");
		Program.Do("press Gerai!");
		Assert.Equal(3, Tiles().Length);
		Assert.False(Game.instance.CheckWin());
	}

	[Fact]
	public void IsEmptyIsFalseOffTheBoardAndOnlyTilesBesideTheEmptyCellMove()
	{
		Game game = NewGame(1);
		int empty = EmptyCell(game);
		foreach (Piece tile in Tiles())
		{
			bool beside = Math.Abs(tile.x - empty % 3) + Math.Abs(tile.y - empty / 3) == 1;
			Assert.Equal(beside, tile.FindMoveDir() >= 0);
		}
		// With every cell empty, a cell off the board that wraps onto one would be seen as empty.
		for (int cell = 0; cell < 9; cell++)
		{
			game.SetEmpty(cell % 3, cell / 3, true);
		}
		for (int i = -1; i <= 3; i++)
		{
			Assert.False(game.IsEmpty(i, -1));
			Assert.False(game.IsEmpty(i, 3));
			Assert.False(game.IsEmpty(-1, i));
			Assert.False(game.IsEmpty(3, i));
		}
	}

	[Fact]
	public void LevelsStartedWithoutGameParamsKeepTheirOwnSettings()
	{
		Program.Start();
		// Without GameParams each level keeps its own defaults: a 3x3 board and the camera where
		// GameLevel put it.
		UnityEngine.Object.Destroy(GameParams.instance.gameObject);
		Application.LoadLevel("GameLevel");
		while (Application.Frame())
		{
		}
		Assert.Equal(8, Tiles().Length);
		Assert.Equal(new Vector3(0, 1, -10), Game.instance.camera.transform.localPosition);
		Application.LoadLevel("WinLevel");
		while (Application.Frame())
		{
		}
		Assert.Null(((EndGame)UnityEngine.Object.FindObjectsOfType(typeof(EndGame)).Single()).child.material.mainTexture);
	}
}
