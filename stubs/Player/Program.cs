// Stand-in for the device's start (console player): reads one command a line from standard input or
// from the file named on the command line, echoes it as "> cmd" and prints what it printed.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Host host = new Host();
		Console.Write(host.Start());
		string line;
		while (!host.IsDone && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			Console.Write(host.Run(line));
		}
		return 0;
	}
}
