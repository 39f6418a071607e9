namespace Pentasol
{
	/// <summary>
	/// Summary description for Orientation.
	/// </summary>
	public enum Orientation
	{			
		/// <summary>
		/// Order differs from Move's table groups (- | \ /), so the two cannot be swapped by index.
		/// </summary>
		UpDown			= 0,
		LeftRight		= 1,
		UpLeftDownRight		= 2,
		DownLeftUpRight		= 3
	}
}
