namespace Pentasol
{
	/// <summary>
	/// Summary description for Direction.
	/// </summary>
	public enum Direction
	{			
		/// <summary>
		/// Single-bit flags, so a Square can OR several directions into one value.
		/// </summary>
		None	= 0,
		
		Up		= 1<<0,  // 0001, 
		UpRt	= 1<<1,  // 0010, 
		Rt		= 1<<2,  // 0100, 
		DnRt	= 1<<3,  // 1000, 
		Dn		= 1<<4,  // 0001 0000, 
		DnLt	= 1<<5,  // 0010 0000, 
		Lt		= 1<<6,
		UpLt	= 1<<7
	}
}
