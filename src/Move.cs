/*
 * Describes a line of five squares on the board as an anchor point (x, y) plus a moveID from 0 to
 * 19, and derives every other property by indexing parallel static tables with that ID. IDs come
 * in groups of five per orientation: 0–4 horizontal, 5–9 vertical, 10–14 the "\" diagonal and
 * 15–19 the "/" diagonal. Within each group the ID picks where the anchor lies along the line. An
 * ID outside 0–19 makes each derived property and ToString throw an index exception.
 */
namespace Pentasol
{
	/// <summary>
	/// Summary description for Move.
	/// </summary>
	public class Move
	{
		/*
			P: pentomino
			S: square

				- -  0  4 S
			  - - - P P P
			  | | P P P |
			  | | 2 3 | |
			0 | | S | | S
			  | | 8 9 | |
			  \ \ P P P /
			  / / P P P \
				/ /  5  9 S

		*/

		public int x;
		public int y;
		public int moveID; 
		/// <summary>
		/// The constructor does not set bornTime, so it stays 0 until assigned from outside.
		/// </summary>
		public int bornTime;
		private static string[] orientation_    = { "-", "-", "-", "-", "-", "|", "|", "|", "|", "|", 
													  "\\", "\\", "\\", "\\", "\\", "/", "/", "/", "/", "/" };
		private static int[]    directionX_     = { 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1  };
		/// <summary>
		/// Unit step from the (x1, y1) end toward the (x2, y2) end. The "/" group uses -1 for y
		/// because its first end lies below the second: moveID 15 runs from (x-4, y+4) up to (x,
		/// y).
		/// </summary>
		private static int[]    directionY_     = { 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, -1, -1, -1, -1, -1 };
		private static string[] offsetToCenter_ = { "-2", "-1", "0", "+1", "+2", "-2", "-1", "0", "+1", "+2", 
													  "-2", "-1", "0", "+1", "+2", "-2", "-1", "0", "+1", "+2" };
		private static Direction[] forwardDir_  = { Direction.Rt, Direction.Rt, Direction.Rt, Direction.Rt, Direction.Rt, 
													  Direction.Dn, Direction.Dn, Direction.Dn, Direction.Dn, Direction.Dn, 
													  Direction.DnRt, Direction.DnRt, Direction.DnRt, Direction.DnRt, Direction.DnRt, 
													  Direction.UpRt, Direction.UpRt, Direction.UpRt, Direction.UpRt, Direction.UpRt };
		private static Direction[] backwardDir_ = { Direction.Lt, Direction.Lt, Direction.Lt, Direction.Lt, Direction.Lt, 
													  Direction.Up, Direction.Up, Direction.Up, Direction.Up, Direction.Up, 
													  Direction.UpLt, Direction.UpLt, Direction.UpLt, Direction.UpLt, Direction.UpLt, 
													  Direction.DnLt, Direction.DnLt, Direction.DnLt, Direction.DnLt, Direction.DnLt };

		/// <summary>
		/// Endpoint offsets from the anchor. For moveID 2 with anchor (5,5), x1 = 3, x2 = 7 and y1
		/// = y2 = 5, which gives a horizontal line centred on the anchor and matches offset "0".
		/// </summary>
		private static int[] x1_               = { -4, -3, -2, -1,  0,  0, 0, 0, 0, 0, -4, -3, -2, -1,  0, -4, -3, -2, -1,  0 };
		private static int[] x2_               = {  0,  1,  2,  3,  4,  0, 0, 0, 0, 0,  0,  1,  2,  3,  4,  0,  1,  2,  3,  4 };
		private static int[] y1_               = {  0,  0,  0,  0,  0, -4, -3, -2, -1,  0, -4, -3, -2, -1,  0,  4,  3,  2,  1,  0 };
		private static int[] y2_               = {  0,  0,  0,  0,  0,  0,  1,  2,  3,  4,  0,  1,  2,  3,  4,  0, -1, -2, -3, -4 };

		
		//
		// Constructor
		//
		public Move(int _x, int _y, int _moveID)
		{
			x = _x;
			y = _y;
			moveID = _moveID;

		}		
		
		public int x1
		{
			get {return x + x1_[moveID];}
		}
		public int x2
		{
			get {return x + x2_[moveID];}
		}
		public int y1
		{
			get {return y + y1_[moveID];}
		}
		public int y2
		{
			get {return y + y2_[moveID];}
		}
		public string orientation
		{
			get {return orientation_[moveID];}
		}
		public int directionX
		{
			get {return directionX_[moveID];}
		}
		public int directionY
		{
			get {return directionY_[moveID];}
		}
		public string offsetToCenter
		{
			get {return offsetToCenter_[moveID];}
		}
		public Direction forwardDir
		{
			get {return forwardDir_[moveID];}
		}
		public Direction backwardDir
		{
			get {return backwardDir_[moveID];}
		}


		public override string ToString()
		{
			// For moveID 2 at (5,5) this yields "(5,5) - 0".
			return "(" + x + "," + y + ") " + orientation_[moveID] + " " + offsetToCenter_[moveID];
		}

		
	}
}
