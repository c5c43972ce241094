// Plays Unity's part: builds the scene, then runs frames while it reads commands from standard
// input, one a line (see README.md).
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Options options = new Options();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--creator") options.creator = true;
			else if (args[i] == "--dummy") options.dummy = true;
			else if (args[i] == "--offline") options.offline = true;
			else if (args[i] == "--noar") options.noAR = true;
			else if (args[i] == "--data") options.data = args[++i];
		}
		Commands commands = new Commands(Scene.Build(options), Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() != "") commands.Run(line);
		}
	}
}
