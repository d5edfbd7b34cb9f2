using System;

/// <summary>
/// dotnet run --project example [-- samples]: starts the game (or the samples) on the engine's stand-in and reads commands.
/// </summary>
public static class Program
{
	public static void Main(string[] i_args)
	{
		Host.Start(Console.Out, i_args.Length > 0 ? i_args[0] : "menu");
		string l_line;
		while((l_line = Console.ReadLine()) != null && Host.Execute(l_line))
		{
		}
	}
}
