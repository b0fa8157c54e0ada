// Stand-in phone: starts the app's MainLauncher activity and takes typed taps, one a line,
// printing what happened and the screen after each (see README).
using System;
using PhoneStandIn;

Phone.Start(typeof(Soltebex.HAM.DXCluster.Lite.Android.MainActivity).Assembly);
Print();
string line;
while ((line = Console.ReadLine()) != null)
{
	string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (word.Length == 0)
		continue;
	try
	{
		switch (word[0])
		{
			case "quit": Phone.Quit(); return;
			case "screen": break;
			case "menu" when word.Length == 1: Console.Write(Phone.Menu()); continue;
			case "menu": Phone.ChooseMenu(word[1]); break;
			case "up": Phone.Up(); break;
			case "back": Phone.Back(); break;
			case "click": Phone.Click(word[1]); break;
			case "item": Phone.Item(int.Parse(word[1])); break;
			case "context": Phone.ChooseContext(word[1]); break;
			case "select": Phone.Select(word[1], int.Parse(word[2])); break;
			case "network": Phone.Network = word[1] == "on"; break;
			case "bluetooth": Phone.Bluetooth = word[1] == "on"; break;
			default: Console.WriteLine("commands: screen, menu [id], up, back, click <id>, item <n>, context <id>, select <id> <n>, network on|off, bluetooth on|off, quit"); continue;
		}
	}
	catch (Exception e) when (e is InvalidOperationException || e is IndexOutOfRangeException || e is FormatException)
	{
		Console.WriteLine("! " + e.Message);
	}
	Print();
}

static void Print()
{
	string screen = Phone.Settle();
	foreach (var e in Phone.NewEvents())
		Console.WriteLine(e);
	Console.WriteLine(screen);
}
