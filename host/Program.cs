// Reads one command a line from standard input and prints each answer; at the end of input the
// application quits, which saves.
using System;
using System.Text;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		Host.Start();
		string line;
		while (!Player.IsQuit && (line = Console.ReadLine()) != null)
		{
			string answer = Host.Exec(line);
			if (answer.Length > 0) Console.WriteLine(answer);
		}
		Player.Quit();
	}
}
