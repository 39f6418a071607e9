/*
 * Exercises FastBoard directly. It covers the 28 starting moves and their born times, how making
 * and undoing moves changes the possible moves and search bounds, and the no-overlap rule for
 * parallel lines. It also covers saving to a file, mapping pointer pixels to squares, and drawing
 * in each layout. Moves are picked by their ToString text through Find. Parallel test runs are
 * turned off for the whole assembly because tests here and in FormTests set shared static
 * AppOptions values.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using Pentasol;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FastBoardTests
{
	/// <summary>
	/// Lets move lists be compared by their text, including order.
	/// </summary>
	static ArrayList Texts(ArrayList moves)
	{
		ArrayList texts = new ArrayList();
		foreach (Move m in moves)
			texts.Add(m.ToString());
		return texts;
	}

	static Move Find(FastBoard board, string text)
	{
		foreach (Move m in board.GetAllMoves())
			if (m.ToString() == text)
				return m;
		// A wrong move text fails with the text named rather than with a null move later.
		throw new Exception("No move " + text);
	}

	[Fact]
	public void StartHas28MovesBornAtZeroInsideTheCrossBorder()
	{
		FastBoard board = new FastBoard();
		ArrayList moves = board.GetAllMoves();
		Assert.Equal(28, moves.Count);
		foreach (Move m in moves)
			Assert.Equal(0, m.bornTime);
		// The order is MinX, MaxX, MinY, MaxY; the starting cross gives bounds 9 to 20 on both
		// axes.
		Assert.Equal(new[] { 9, 20, 9, 20 }, new[] { board.SearchMinX, board.SearchMaxX, board.SearchMinY, board.SearchMaxY });

		board.MakeMove(Find(board, "(13,9) | +2"));
		// After the move at (13,9), the lower Y bound drops from 9 to 8 while MinX stays at 9.
		Assert.Equal(8, board.SearchMinY);
		Assert.Equal(9, board.SearchMinX);
	}

	[Fact]
	public void UndoGivesBackTheSamePossibleMoves()
	{
		FastBoard board = new FastBoard();
		ArrayList before = Texts(board.GetAllMoves());
		board.MakeMove(Find(board, "(13,9) | +2"));
		Assert.Equal(1, board.noOfMoves);
		Assert.NotEqual(before, Texts(board.GetAllMoves()));

		board.UndoMove();
		Assert.Equal(0, board.noOfMoves);
		Assert.Empty(board.HistoryMoves);
		// After the undo, the possible moves equal the starting list in the same order.
		Assert.Equal(before, Texts(board.GetAllMoves()));
	}

	[Fact]
	public void ParallelLinesMayShareAnEndSquareButNotOverlap()
	{
		FastBoard board = new FastBoard();
		ArrayList moves = new ArrayList();
		// GetMovesOpt appends the moves of one square to the given list, so the list is cleared
		// before it is reused.
		board.GetMovesOpt(15, 13, moves);
		Assert.Equal(new ArrayList { "(15,13) - +2" }, Texts(moves));

		// The line 10..14 on row 13; a new line may start on its end square 14, not inside it
		board.MakeMove(Find(board, "(14,13) - -2"));
		moves.Clear();
		board.GetMovesOpt(15, 13, moves);
		Assert.Equal(new ArrayList { "(15,13) - +1", "(15,13) - +2" }, Texts(moves));
	}

	[Fact]
	public void BornTimesOfMovesThatStayPossibleAreKept()
	{
		FastBoard board = new FastBoard();
		ArrayList start = Texts(board.GetAllMoves());
		board.MakeMove(Find(board, "(13,9) | +2"));
		int born = 0;
		foreach (Move m in board.GetAllMoves())
		{
			// Moves already possible at the start keep born time 0, while moves that appear after
			// the first move get 1.
			Assert.Equal(start.Contains(m.ToString()) ? 0 : 1, m.bornTime);
			born += m.bornTime;
		}
		Assert.True(born > 0);

		// Moves born after an undone move are forgotten and born again at the next one
		board.MakeMove(Find(board, "(15,11) \\ 0"));
		board.UndoMove();
		board.UndoMove();
		board.MakeMove(Find(board, "(16,9) | +2"));
		// After both undos and a different first move, the starting move (13,9) | +2 still reports
		// born time 0.
		Assert.Equal(0, Find(board, "(13,9) | +2").bornTime);
	}

	[Fact]
	public void SaveWritesReferencePointAndMoves()
	{
		FastBoard board = new FastBoard();
		board.MakeMove(Find(board, "(14,13) - -2"));
		board.MakeMove(Find(board, "(15,13) - +1"));
		string path = Path.GetTempFileName();
		board.Save(path);
		string[] lines = File.ReadAllLines(path);
		File.Delete(path);
		Assert.Equal("# Morpion Solitaire game", lines[0]);
		// The last three lines are the reference point followed by the moves in the order played;
		// the lines between the header and these are not checked.
		Assert.Equal(new[] { "(13,13)", "(14,13) - -2", "(15,13) - +1" }, new[] { lines[lines.Length - 3], lines[lines.Length - 2], lines[lines.Length - 1] });

		// Saving to a directory path throws, and the exception reaches the caller.
		Assert.ThrowsAny<Exception>(() => board.Save(Path.GetTempPath()));
	}

	[Fact]
	public void GetPositionMapsThePointerToASquare()
	{
		FastBoard board = new FastBoard();
		int x, y;
		// On a 300-pixel board a pixel at 30 + 8x + 1 lies inside square x, so (135, 103) maps to
		// (13, 9).
		board.GetPosition(30 + 8 * 13 + 1, 30 + 8 * 9 + 1, 300, 300, out x, out y);
		Assert.Equal(new[] { 13, 9 }, new[] { x, y });
		// Pixel x = 5 lies left of the 30-pixel margin, so both outputs are -1.
		board.GetPosition(5, 200, 300, 300, out x, out y);
		Assert.Equal(new[] { -1, -1 }, new[] { x, y });
	}

	static Bitmap Drawn(int layout, bool possibleMoves)
	{
		// Sets the static options first, then draws a new board on a white 300 by 300 bitmap with
		// no highlighted moves.
		AppOptions.BoardLayout = layout;
		AppOptions.DisplayPossibleMoves = possibleMoves;
		Bitmap bitmap = new Bitmap(300, 300);
		using (Graphics g = Graphics.FromImage(bitmap))
		{
			g.Clear(Color.White);
			new FastBoard().Draw(g, 300, 300, new ArrayList(), null);
		}
		return bitmap;
	}

	/// <summary>
	/// Compares ARGB values because a Color read with GetPixel never equals the named Color.Orange
	/// under Color equality.
	/// </summary>
	static int OrangePixels(Bitmap bitmap)
	{
		int n = 0;
		for (int x = 0; x < bitmap.Width; x++)
			for (int y = 0; y < bitmap.Height; y++)
				if (bitmap.GetPixel(x, y).ToArgb() == Color.Orange.ToArgb())
					n++;
		return n;
	}

	[Fact]
	public void DrawFollowsBoardLayoutAndPossibleMovesOption()
	{
		// The options are static and shared, so they are saved here and restored in finally.
		int layout = AppOptions.BoardLayout;
		bool possibleMoves = AppOptions.DisplayPossibleMoves;
		try
		{
			// Squares are 8 pixels from 30: Center style draws lines on 46, Paperlook on 50
			Bitmap center = Drawn(2, true);
			Bitmap paper = Drawn(1, false);
			Assert.NotEqual(Color.White.ToArgb(), center.GetPixel(46, 40).ToArgb());
			Assert.Equal(Color.White.ToArgb(), center.GetPixel(50, 40).ToArgb());
			Assert.NotEqual(Color.White.ToArgb(), paper.GetPixel(50, 40).ToArgb());
			Assert.Equal(Color.White.ToArgb(), paper.GetPixel(46, 40).ToArgb());
			// Orange pixels appear only when possible moves are displayed.
			Assert.True(OrangePixels(center) > 0);
			Assert.Equal(0, OrangePixels(paper));
		}
		finally
		{
			AppOptions.BoardLayout = layout;
			AppOptions.DisplayPossibleMoves = possibleMoves;
		}
	}
}
