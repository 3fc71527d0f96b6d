#define DEBUG

namespace VeldeZo.SYRERIO {
	/// <summary>
	/// Provides static mnemonics for flag values used when querying settings.
	/// </summary>
	public class SettingsType {
		/// <summary>
		/// Each level is a separate bit, so levels can be OR-ed together and tested with a mask.
		/// </summary>
		public const int DEFAULT = 0x01; 
		public const int COMMON = 0x02; 
		public const int USER = 0x04; 
		/// <summary>
		/// All three bits together, value 0x07.
		/// </summary>
		public const int ALL = DEFAULT | COMMON | USER; 
	}
}
