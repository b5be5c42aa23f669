/*
 * An exception subclass that is constructed from a string argument.
 */
using System;

namespace VelteLix
{
	public class TDRuntimeError : Exception
	{
		public TDRuntimeError(string exp) : base()
		{
		}
	}
}
