/*
 * Models a Morpion Solitaire board as a 30 by 30 grid that starts from a cross of 36 marks, and
 * finds, plays, undoes, draws and saves moves on it. GetAllMoves scans the search rectangle
 * through GetMovesOpt and GetMovesSingleOrientation and collects each five-square line the empty
 * square would complete without overlapping an earlier line. SetBornTime stamps each found move.
 * MakeMove records the line as direction flags and grows the rectangle, and UndoMove reverses the
 * last move and prunes the stamps.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;

namespace Pentasol {
    public class FastBoard {
		/// <summary>
		/// The start pattern is centred from this size, and every bounds check compares against it.
		/// </summary>
		private int BOARD_SIZE = 30;
		private Square[,] arrBoard;
		private ArrayList histMoves;
		/// <summary>
		/// Copies of moves already generated, each holding the move count at which it was first
		/// found. SetBornTime looks them up, and CleanKnownMoves drops them on undo.
		/// </summary>
		private ArrayList knownMoves;
		/// <summary>
		/// Save writes this square before the moves, matching the R in its header. With the
		/// 30-square grid it is (13, 13).
		/// </summary>
		private int referencePointX;
		private int referencePointY;
		private int noOfMoves_;
		// The squares where a move can be: the marks' bounding rectangle grown by one square
		public int SearchMinX { get; private set; }
		public int SearchMaxX { get; private set; }
		public int SearchMinY { get; private set; }
		public int SearchMaxY { get; private set; }
		public ArrayList HistoryMoves {
			get {
				return histMoves;
			}
		}

		public FastBoard() {
			SetupNewBoard();
		}

		public void SetupNewBoard() {
			arrBoard = new Square[BOARD_SIZE, BOARD_SIZE];
			for(int i = 0; i < BOARD_SIZE; i++) {
				for(int j = 0; j < BOARD_SIZE; j++) {
					arrBoard[i, j] = new Square();
				}
			}
			// With BOARD_SIZE 30, x and y are both 10, so the pattern covers squares 10 to 19 and
			// the search bounds start at 9 to 20.
			int x = BOARD_SIZE / 2 - 5;
			int y = BOARD_SIZE / 2 - 5;
			arrBoard[x + 3, y].PlaceMark();														//       X X X X
			arrBoard[x + 4, y].PlaceMark();														//       X     X
			arrBoard[x + 5, y].PlaceMark();														//       X     X
			arrBoard[x + 6, y].PlaceMark();														// X X X X     X X X X
			arrBoard[x + 3, y + 1].PlaceMark();													// X                 X
			arrBoard[x + 6, y + 1].PlaceMark();													// X                 X
			arrBoard[x + 3, y + 2].PlaceMark();													// X X X X     X X X X
			arrBoard[x + 6, y + 2].PlaceMark();													//       X     X
			arrBoard[x + 0, y + 3].PlaceMark();													//       X     X
			arrBoard[x + 1, y + 3].PlaceMark();													//       X X X X
			arrBoard[x + 2, y + 3].PlaceMark();
			arrBoard[x + 3, y + 3].PlaceMark();
			arrBoard[x + 6, y + 3].PlaceMark();
			arrBoard[x + 7, y + 3].PlaceMark();
			arrBoard[x + 8, y + 3].PlaceMark();
			arrBoard[x + 9, y + 3].PlaceMark();
			arrBoard[x + 0, y + 4].PlaceMark();
			arrBoard[x + 9, y + 4].PlaceMark();
			arrBoard[x + 0, y + 5].PlaceMark();
			arrBoard[x + 9, y + 5].PlaceMark();
			arrBoard[x + 0, y + 6].PlaceMark();
			arrBoard[x + 1, y + 6].PlaceMark();
			arrBoard[x + 2, y + 6].PlaceMark();
			arrBoard[x + 3, y + 6].PlaceMark();
			arrBoard[x + 6, y + 6].PlaceMark();
			arrBoard[x + 7, y + 6].PlaceMark();
			arrBoard[x + 8, y + 6].PlaceMark();
			arrBoard[x + 9, y + 6].PlaceMark();
			arrBoard[x + 3, y + 7].PlaceMark();
			arrBoard[x + 6, y + 7].PlaceMark();
			arrBoard[x + 3, y + 8].PlaceMark();
			arrBoard[x + 6, y + 8].PlaceMark();
			arrBoard[x + 3, y + 9].PlaceMark();
			arrBoard[x + 4, y + 9].PlaceMark();
			arrBoard[x + 5, y + 9].PlaceMark();
			arrBoard[x + 6, y + 9].PlaceMark();
			referencePointX = x + 3;
			referencePointY = y + 3;
			SearchMinX = x - 1;
			SearchMaxX = x + 10;
			SearchMinY = y - 1;
			SearchMaxY = y + 10;
			histMoves = new ArrayList();
			knownMoves = new ArrayList();
			noOfMoves_ = 0;
		}

		public int noOfMoves {
			get {
				return noOfMoves_;
			}
		}

		/// <summary>
		/// Expects a move that GetAllMoves produced for this position; no legality check is made
		/// here. The line's first square is flagged forward, its three middle squares both ways and
		/// its last square backward. GetMovesSingleOrientation reads these flags to forbid
		/// overlaps.
		/// </summary>
		public void MakeMove(Move move) {
			int dx, dy;
			Direction dirMove = move.forwardDir;
			Direction dirMoveReverse = move.backwardDir;
			// Dividing the end-to-end difference by 4 gives the step between neighbouring squares
			// of the five-square line.
			dx = (move.x2 - move.x1) / 4;
			dy = (move.y2 - move.y1) / 4;
			arrBoard[move.x, move.y].PlaceMark();
			arrBoard[move.x1, move.y1].AddConnection(dirMove);
			for(int j = 1; j < 4; j++) {
				arrBoard[move.x1 + dx * j, move.y1 + dy * j].AddConnection(dirMove);
				arrBoard[move.x1 + dx * j, move.y1 + dy * j].AddConnection(dirMoveReverse);
			}
			arrBoard[move.x1 + dx * 4, move.y1 + dy * 4].AddConnection(dirMoveReverse);
			histMoves.Add(move);
			noOfMoves_++;
			// The rectangle grows to take in the new mark's neighbours, clamped to the grid. That
			// is enough: a legal empty square shares its five-square window with the mark right
			// next to it, so it always lies within one square of some mark.
			SearchMinX = Math.Max(0, Math.Min(SearchMinX, move.x - 1));
			SearchMaxX = Math.Min(BOARD_SIZE - 1, Math.Max(SearchMaxX, move.x + 1));
			SearchMinY = Math.Max(0, Math.Min(SearchMinY, move.y - 1));
			SearchMaxY = Math.Min(BOARD_SIZE - 1, Math.Max(SearchMaxY, move.y + 1));
		}

		/// <summary>
		/// Undoes the latest entry in histMoves by clearing its flags and then its mark. On an
		/// empty history the index is -1 and the ArrayList throws. The search rectangle is not
		/// shrunk, which only widens the scan.
		/// </summary>
		public void UndoMove() {
			int dx, dy;
			Move move = (Move)histMoves[histMoves.Count - 1];
			Direction dirMove = move.forwardDir;
			Direction dirMoveReverse = move.backwardDir;
			dx = (move.x2 - move.x1) / 4;
			dy = (move.y2 - move.y1) / 4;
			arrBoard[move.x1, move.y1].RemoveConnection(dirMove);
			for(int j = 1; j < 4; j++) {
				arrBoard[move.x1 + dx * j, move.y1 + dy * j].RemoveConnection(dirMove);
				arrBoard[move.x1 + dx * j, move.y1 + dy * j].RemoveConnection(dirMoveReverse);
			}
			arrBoard[move.x1 + dx * 4, move.y1 + dy * 4].RemoveConnection(dirMoveReverse);
			arrBoard[move.x, move.y].RemoveMark();
			histMoves.RemoveAt(histMoves.Count - 1);
			noOfMoves_--;
			// Runs after the count has dropped, so records stamped at the restored count or later
			// are discarded. Moves generated again then take their stamp from the restored count.
			CleanKnownMoves();
		}

		public void Draw(Graphics g, float width, float height, ArrayList moves, Move highlightMove) {
			g.PageUnit = GraphicsUnit.Pixel;
			float boardWidth, boardHeight, xPos, yPos, squareWidth, squareHeight;
			GetDimensions(width, height, out boardWidth, out boardHeight, out xPos, out yPos, out squareWidth, out squareHeight);

			// Draw grid: between the squares in Center style, through their middles in Paperlook
			float gridOffset = AppOptions.BoardLayout == 1 ? 0.5f : 0f;
			// With offset 0.5, j runs from 0 to 29 and gives 30 lines each way through the middles
			// of the squares. With offset 0, j runs from 0 to 30 and gives 31 lines along the
			// square edges.
			for(int j = 0; j + gridOffset <= BOARD_SIZE; j++) {
				g.DrawLine(Pens.LightGray, xPos, yPos + (j + gridOffset) * squareHeight, xPos + boardWidth, yPos + (j + gridOffset) * squareHeight);
				g.DrawLine(Pens.LightGray, xPos + (j + gridOffset) * squareWidth, yPos, xPos + (j + gridOffset) * squareWidth, yPos + boardHeight);
			}

			// Draw previous move rectangles
			if(highlightMove != null && moves.Count > 1) {
				Brush backgroundBrush = new SolidBrush(Color.Wheat);
				foreach(Move prevMove in moves) {
					float dx = (prevMove.x2 - prevMove.x1) / 4;
					float dy = (prevMove.y2 - prevMove.y1) / 4;
					for(int j = 0; j < 5; j++) {
						float rectx = xPos + (prevMove.x1 + dx * j) * squareWidth;
						float recty = yPos + (prevMove.y1 + dy * j) * squareHeight;
						g.FillRectangle(backgroundBrush, rectx, recty, squareWidth, squareHeight);
					}
				}
				backgroundBrush.Dispose();
			}

			// Draw Xs, |s, /s, \s and possible move rectangles
			Pen pen = new Pen(Brushes.Black, 2);
			for(int i = 0; i < BOARD_SIZE; i++) {
				for(int j = 0; j < BOARD_SIZE; j++) {
					if(arrBoard[i, j].HasMark()) {
						float x = xPos + i * squareWidth;
						float y = yPos + j * squareHeight;
						g.DrawLine(pen, x + 0.3f * squareWidth, y + 0.3f * squareHeight, x + 0.7f * squareWidth, y + 0.7f * squareHeight);
						g.DrawLine(pen, x + 0.3f * squareWidth, y + 0.7f * squareHeight, x + 0.7f * squareWidth, y + 0.3f * squareHeight);
						Direction directions = arrBoard[i, j].GetConnections();
						Pen linePen = new Pen(Brushes.Black, 3);
						// Each flagged direction draws a half-square stub from the centre, so the
						// stubs of neighbouring squares join into one continuous segment.
						float dlx = x + 0.5f * squareWidth;
						float dly = y + 0.5f * squareHeight;
						if((directions & Direction.Up) > 0) {
							g.DrawLine(linePen, dlx, dly, dlx, dly - 0.5f * squareHeight);
						}
						if((directions & Direction.UpRt) > 0) {
							g.DrawLine(linePen, dlx, dly, dlx + 0.5f * squareWidth, dly - 0.5f * squareHeight);
						}
						if((directions & Direction.Rt) > 0) {
							g.DrawLine(linePen, dlx, dly, dlx + 0.5f * squareWidth, dly);
						}
						if((directions & Direction.DnRt) > 0) {
							g.DrawLine(linePen, dlx, dly, dlx + 0.5f * squareWidth, dly + 0.5f * squareHeight);
						}
						if((directions & Direction.Dn) > 0) {
							g.DrawLine(linePen, dlx, dly, dlx, dly + 0.5f * squareHeight);
						}
						if((directions & Direction.DnLt) > 0) {
							g.DrawLine(linePen, dlx, dly, dlx - 0.5f * squareWidth, dly + 0.5f * squareHeight);
						}
						if((directions & Direction.Lt) > 0) {
							g.DrawLine(linePen, dlx, dly, dlx - 0.5f * squareWidth, dly);
						}
						if((directions & Direction.UpLt) > 0) {
							g.DrawLine(linePen, dlx, dly, dlx - 0.5f * squareWidth, dly - 0.5f * squareHeight);
						}
						linePen.Dispose();
					}
				}
			}
			pen.Dispose();
			{
				// GetAllMoves here can add records to knownMoves, so painting can create bornTime
				// stamps.
				if(AppOptions.DisplayPossibleMoves) {
					Pen movePen = new Pen(Color.Orange);
					ArrayList allmoves = GetAllMoves();
					foreach(Move move in allmoves) {
						float x = xPos + move.x * squareWidth;
						float y = yPos + move.y * squareHeight;
						g.DrawRectangle(movePen, x, y, squareWidth, squareHeight);
					}
					movePen.Dispose();
				}
				if(highlightMove != null) {
					Pen highlightPen = new Pen(Brushes.Yellow, 4);
					float x1, y1, x2, y2;
					x1 = xPos + (highlightMove.x1 + 0.5f) * squareWidth;
					y1 = yPos + (highlightMove.y1 + 0.5f) * squareHeight;
					x2 = xPos + (highlightMove.x2 + 0.5f) * squareWidth;
					y2 = yPos + (highlightMove.y2 + 0.5f) * squareHeight;
					g.DrawLine(highlightPen, x1, y1, x2, y2);
					highlightPen.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns an empty list when no move is left. Because it stamps bornTime,
		/// Autoplay.ReplayBestMoves calls it before each MakeMove.
		/// </summary>
		public ArrayList GetAllMoves() {
			ArrayList moves = new ArrayList();
			for(int j = SearchMinY; j <= SearchMaxY; j++) {
				for(int i = SearchMinX; i <= SearchMaxX; i++) {
					GetMovesOpt(i, j, moves);
				}
			}
			return moves;
		}

		/// <summary>
		/// With a 500-wide area the margin is 50 pixels and each square about 13.33, so mouseX 110
		/// maps to x 4. Points off the board give -1, -1.
		/// </summary>
		public void GetPosition(float mouseX, float mouseY, float width, float height, out int x, out int y) {
			float boardWidth, boardHeight, xPos, yPos, squareWidth, squareHeight;
			GetDimensions(width, height, out boardWidth, out boardHeight, out xPos, out yPos, out squareWidth, out squareHeight);
			if(mouseX >= xPos && mouseX < xPos + boardWidth && mouseY >= yPos && mouseY < yPos + boardHeight) {
				x = (int)((mouseX - xPos) / squareWidth);
				y = (int)((mouseY - yPos) / squareHeight);
			} else {
				x = -1;
				y = -1;
			}
		}

		public void GetMovesOpt(int x, int y, ArrayList moves) {
			if(x >= 0 && x < BOARD_SIZE && y >= 0 && y < BOARD_SIZE) {
				if(!arrBoard[x, y].HasMark()) {
					GetMovesSingleOrientation(x, y, Orientation.UpDown, moves);
					GetMovesSingleOrientation(x, y, Orientation.LeftRight, moves);
					GetMovesSingleOrientation(x, y, Orientation.UpLeftDownRight, moves);
					GetMovesSingleOrientation(x, y, Orientation.DownLeftUpRight, moves);
				}
			}
		}
		/// <summary>
		/// Writes a header of '#' lines, then the reference point, then one Move.ToString line per
		/// move in the order played. The writer is closed in finally, and any I/O exception reaches
		/// the caller.
		/// </summary>
		public void Save(string path) {
			StreamWriter sw = null;
			try {
				sw = new StreamWriter(path);
				sw.WriteLine("# Morpion Solitaire game");
				sw.WriteLine("#");
				sw.WriteLine("#     XXXX");
				sw.WriteLine("#     X  X");
				sw.WriteLine("#     X  X");
				sw.WriteLine("#  XXXR  XXXX");
				sw.WriteLine("#  X        x");
				sw.WriteLine("#  X        x");
				sw.WriteLine("#  XXXX  XXXX");
				sw.WriteLine("#     X  X");
				sw.WriteLine("#     X  X");
				sw.WriteLine("#     XXXX");
				sw.WriteLine("#");
				sw.WriteLine("# R = reference point");
				sw.WriteLine("# List of moves starts with coordinates for the reference point");
				sw.WriteLine("#");
				sw.WriteLine("(" + referencePointX + "," + referencePointY + ")");
				foreach(Move move in histMoves) {
					sw.WriteLine(move.ToString());
				}
			} finally {
				if(sw != null) {
					sw.Close();
				}
			}
		}
		/// <summary>
		/// Tries the five windows of five squares that contain (x, y) along one orientation. dx0,
		/// dy0 lies four steps back from (x, y). dir1 points against the scan direction and dir2
		/// along it, and moveGroup selects the orientation's block of five ids.
		/// </summary>
		private void GetMovesSingleOrientation(int x, int y, Orientation orient, ArrayList moves) {
			if(arrBoard[x, y].HasMark()) return;
			int dx0, dy0, dx, dy, moveGroup;
			Direction dir1, dir2;
			switch(orient) {
				case Orientation.UpDown:
					dx0 = x;
					dy0 = y - 4;
					dx = 0;
					dy = 1;
					dir1 = Direction.Up;
					dir2 = Direction.Dn;
					moveGroup = 5;
					break;
				case Orientation.LeftRight:
					dx0 = x - 4;
					dy0 = y;
					dx = 1;
					dy = 0;
					dir1 = Direction.Lt;
					dir2 = Direction.Rt;
					moveGroup = 0;
					break;
				case Orientation.UpLeftDownRight:
					dx0 = x - 4;
					dy0 = y - 4;
					dx = 1;
					dy = 1;
					dir1 = Direction.UpLt;
					dir2 = Direction.DnRt;
					moveGroup = 10;
					break;
				case Orientation.DownLeftUpRight:
					dx0 = x - 4;
					dy0 = y + 4;
					dx = 1;
					dy = -1;
					dir1 = Direction.DnLt;
					dir2 = Direction.UpRt;
					moveGroup = 15;
					break;
				default:
					throw new Exception("GetMovesSingleOrientation: Illegal orientation");
			}
			// Window i1 = 0 ends at (x, y) and window i1 = 4 starts there. A square off the grid
			// never counts, so any window that runs off the board fails.
			for(int i1 = 0; i1 < 5; i1++) {
				int i2 = 0;
				int fx = -1;
				int fy = -1;
				int fx1 = dx0 + dx * i1;
				int fy1 = dy0 + dy * i1;
				int n = 0;
				while(i2 < 5) {
					fx = fx1 + dx * i2;
					fy = fy1 + dy * i2;
					bool exit = false;
					if(fx >= 0 && fx < BOARD_SIZE && fy >= 0 && fy < BOARD_SIZE) {
						Direction directions = arrBoard[fx, fy].GetConnections();
						if(fx == x && fy == y) {
							n++;
						} else if(arrBoard[fx, fy].HasMark()) {
							// Lines may touch at their ends but not share a segment. An overlap
							// shows as a flag along the scan on the first square, a flag either
							// way on a middle square, or a flag back into the window on the last
							// square, and any of these abandons the window.
							if(i2 == 0) {
								exit = (directions & dir2) != 0;
							} else if(i2 > 0 && i2 < 4) {
								exit = (directions & dir1) != 0 || (directions & dir2) != 0;
							} else if(i2 == 4) {
								exit = (directions & dir1) != 0;
							}
							if(exit) {
								break;
							} else {
								n++;
							}
						}
					}
					i2++;
				}
				if(n == 5) {
					// This is the window centre minus the target, from -2 to 2. For LeftRight with
					// i1 = 1, fx1 is x - 3 and the centre is x - 1, so the offset is -1 and the id
					// is 0 - 1 + 2 = 1.
					int offsetToCenter = dx > 0 ? fx1 + dx * 2 - x : fy1 + dy * 2 - y;
					// The move's table index is its orientation's group plus the offset, 0 to 4.
					moves.Add(new Move(x, y, moveGroup + offsetToCenter + 2));
					SetBornTime((Move)moves[moves.Count - 1]);
				}
			}
		}
		/// <summary>
		/// A width of 500 gives boardWidth 400, xPos 50 and squareWidth 400 / 30, about 13.33.
		/// </summary>
		private void GetDimensions(float width, float height, out float boardWidth, out float boardHeight, out float xPos, out float yPos, out float squareWidth, out float squareHeight) {
			boardWidth = (float)(0.8 * width);
			boardHeight = (float)(0.8 * height);
			xPos = (float)(0.1 * width);
			yPos = (float)(0.1 * height);
			squareWidth = boardWidth / BOARD_SIZE;
			squareHeight = boardHeight / BOARD_SIZE;
		}
		/// <summary>
		/// A record matching on position, orientation and offset keeps its first stamp, so a move
		/// that stays available keeps its first count. Otherwise the current count is used and a
		/// separate copy is stored.
		/// </summary>
		private void SetBornTime(Move move) {
			bool foundMove = false;
			foreach(Move knownMove in knownMoves) {
				if(knownMove.x == move.x && knownMove.y == move.y && knownMove.orientation == move.orientation && knownMove.offsetToCenter == move.offsetToCenter) {
					move.bornTime = knownMove.bornTime;
					foundMove = true;
					break;
				}
			}
			if(!foundMove) {
				move.bornTime = noOfMoves;
				knownMoves.Add(new Move(move.x, move.y, move.moveID));
				((Move)knownMoves[knownMoves.Count - 1]).bornTime = move.bornTime;
			}
		}
		/// <summary>
		/// The index moves on only when nothing is removed, so no entry is skipped after a
		/// RemoveAt.
		/// </summary>
		private void CleanKnownMoves() {
			int i = 0;
			while(i < knownMoves.Count) {
				if(((Move)knownMoves[i]).bornTime >= noOfMoves) {
					knownMoves.RemoveAt(i);
				} else {
					i++;
				}
			}
		}
	}
}
