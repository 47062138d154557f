// The start: runs the player under the ru-RU culture, as the app's users' phones do.
using System;
using System.Globalization;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
var player = new Player();
Console.Write(player.Start());
string screen;
while ((screen = player.Execute(Console.ReadLine() ?? "quit")) != null)
{
    Console.Write(screen);
}
