// Stands in for the OpenKit plug-in: the error its requests answer with.
using System;

namespace OpenKit
{
	public class OKException : Exception
	{
		public OKException(string message) : base(message)
		{
		}
	}
}
