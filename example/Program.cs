// `dotnet run --project example`: the game on the stand-ins, driven by commands typed (or piped) on
// standard input, one a line; it ends at quit or at the end of input.
using System;

public static class Program
{
	public static void Main()
	{
		Host host = new Host();
		host.Start();
		host.RunScript(Console.In);
		host.Stop();
	}
}
