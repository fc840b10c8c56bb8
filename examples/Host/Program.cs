using System;

namespace Host
{
	/// <summary>The start: does the engine's part for the first scene (see README.md).</summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.WriteLine("The engine stand-in is not joined yet.");
			return 0;
		}
	}
}
