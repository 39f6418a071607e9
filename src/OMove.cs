using System;

namespace Pentasol
{
	/// <summary>
	/// Summary description for OMove.
	/// </summary>
	public class OMove
	{
		/*
			This class uses pure indexes as coordinates. To transform this OMove-instance
			to a Move-instance, decrement its x1, x2, y1, y2 & offsetToCenter instance variables.
		*/

		public int x1;
		public int y1;
		public int x2;
		public int y2;
		public int x;
		public int y;
		public Orientation orientation;
		public char orientationChar;
		public Direction forwardDir;
		public Direction backwardDir;
		public int offsetToCenter;
		public int bornTime;

		
		//
		// Constructor
		//
		public OMove(int _x1, int _y1, int _x2, int _y2, int _x, int _y, Orientation _orientation, Direction _forwardDir, Direction _backwardDir, int _offsetToCenter)
		{
			x1 = _x1;
			y1 = _y1;
			x2 = _x2;
			y2 = _y2;
			x = _x;
			y = _y;
			forwardDir = _forwardDir;
			backwardDir = _backwardDir;
			offsetToCenter = _offsetToCenter;
			orientation = _orientation;
			
			// Keeps orientationChar in step with orientation for ToString; an undefined enum value
			// throws here.
			switch (orientation)
			{
				case Orientation.DownLeftUpRight:
					orientationChar = '/';
					break;
				case Orientation.LeftRight:
					orientationChar = '-';
					break;
				case Orientation.UpDown:
					orientationChar = '|';
					break;
				case Orientation.UpLeftDownRight:
					orientationChar = '\\';
					break;
				default:
					throw new Exception("Move: Illegal orientation");
			} // end switch

		}

		public override string ToString()
		{
			// Only positive offsets get a '+'. For example, 2 becomes "+2", 0 stays "0" and -1
			// stays "-1".
			return "(" + x + "," + y + ") " + orientationChar + " " + (offsetToCenter > 0 ? "+" : "") + offsetToCenter;
		}
	}
}
