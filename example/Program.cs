// The start: runs the player under the ru-RU culture, as the app's users' phones do.
using System;
using System.Globalization;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
var player = new Player();
Console.Write(player.Start());
string line;
while ((line = Console.ReadLine()) != null)
{
    string screen = player.Execute(line);
    if (screen == null) break;
    Console.Write(screen);
}
