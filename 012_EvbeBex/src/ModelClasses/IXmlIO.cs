using System;
using System.Runtime.InteropServices;

namespace EvbeBex.ModelClasses {

	/// <summary>
	/// Reads and writes an object as XML.
	/// </summary>
	[Guid("739f3ac6-1f12-4d34-a1fa-fac6604ecc82")]
	public interface IXmlIO {
		/// <summary>
		/// The path is a file path that is written to or read from.
		/// </summary>
		void WriteXml(string path);
		void ReadXml(string path);
	}
}
