/*
 * Holds one board cell's state: whether it carries a mark, and a bit set of Direction flags for
 * its line connections to neighbours. Each mutator throws rather than repeat or undo a state, and
 * connections can change only while the cell is marked.
 */
using System;

namespace Pentasol
{
	/// <summary>
	/// Summary description for Square.
	/// </summary>
	public class Square
	{
		private Direction connections;
		private bool bHasMark;
		//
		// Constructor
		//
		public Square()
		{
			bHasMark = false;
		}
		
		
		// 
		// Methods
		//

		public void PlaceMark()
		{
			if (bHasMark)
				throw new Exception("PlaceMark: Square already marked");

			bHasMark = true;
		}

		public void RemoveMark()
		{
			if (!bHasMark)
				throw new Exception("PlaceMark: Square has no mark");

			bHasMark = false;
		}

		public void AddConnection(Direction newConn)
		{
			
			if ((connections & newConn) > 0)
				throw new Exception("AddConnection: Connection already exists");

			if (!bHasMark)
				throw new Exception("AddConnection: Square has no mark");

			connections |= newConn;
		}

		public void RemoveConnection(Direction conn)
		{
			if ((connections & conn) == 0)
				throw new Exception("RemoveConnection: No connection to be removed");

			if (!bHasMark)
				throw new Exception("RemoveConnection: Square has no mark");

			// Once the overlap check passes, XOR clears a single-direction flag. Every check runs
			// before any change, so a call that throws leaves the square as it was.
			connections ^= conn;
		}

		public bool HasMark()
		{
			return bHasMark;
		}

		public Direction GetConnections()
		{
			return connections;
		}
	}
}
