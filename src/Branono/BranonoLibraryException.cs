/*
 * Exception type holding only a message, passed to the base Exception.
 */
using System;

namespace Branono
{
	public class BranonoLibraryException : Exception
	{
		public BranonoLibraryException(string message) : base(message) { }
	}
}
