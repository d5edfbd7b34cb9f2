using System;

/// <summary>
/// dotnet run --project example: starts the game on the engine's stand-in and reads commands.
/// </summary>
public static class Program
{
	public static void Main(string[] i_args)
	{
		Host.Start(Console.Out);
		string l_line;
		while((l_line = Console.ReadLine()) != null && Host.Execute(l_line))
		{
		}
	}
}
