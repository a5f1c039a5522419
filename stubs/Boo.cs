// Stand-in for the Boo runtime: the one call that the compiled scripts make.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static int NormalizeArrayIndex(Array array, int index)
		{
			return index < 0 ? array.Length + index : index;
		}
	}
}
