/*
 * Debug-only WriteLine: formats the arguments, then discards the string.
 */
using System.Diagnostics;

namespace JewelryMaster
{
	class Trace
	{
		[Conditional("DEBUG")]
		public static void WriteLine(string _Format, params object[] _Args)
		{
			string.Format(_Format, _Args);
		}
	}
}
