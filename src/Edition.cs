namespace Pentasol {
	/// <summary>
	/// Summary description for Edition.
	/// </summary>
	public enum Edition
	{			
		/// <summary>
		/// Numeric values are explicit, so stored or compared numbers keep their meaning.
		/// </summary>
		Standard		= 0,
		Special		= 1,
		Private	= 2
	}
}
