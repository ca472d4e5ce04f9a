// The console player: `dotnet run --project stubs/Player -- [save folder]`, one command a line on standard input.
using System;

var player = new GamePlayer();
player.Start(args.Length > 0 ? args[0] : null);
string start = player.TakeLog();
if (start.Length > 0) Console.WriteLine(start);
string line;
while (!player.Quit && (line = Console.ReadLine()) != null)
{
	string output = player.Run(line);
	if (output.Length > 0) Console.WriteLine(output);
}
player.Stop();
