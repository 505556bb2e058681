/*
 * The exception VersionChecker throws after telling the user an update is required.
 */
using System;

namespace ObleTia.TradeStudio.Tools.Licensing
{
	public class VersionException : Exception
	{
		public VersionException(string message) : base(message)
		{
		}
	}
}
