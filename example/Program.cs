// Plays the phone's part: launches the app on the stand-in phone and reads one gesture a line from
// standard input (tap TEXT, swipe, back, wait MS, deactivate, activate, close, open URI), printing
// the screen after each. A message box with OK and Cancel takes the next line, ok or cancel. With the
// argument tombstoned, the app comes back as a tombstoned app does, without Launching.
using System;
using System.Linq;
using Microsoft.Phone.Host;

var host = PhoneHost.Launch(typeof(MetroSnake.App), box =>
{
    Console.WriteLine(box + "  (ok or cancel?)");
    return Console.ReadLine()?.Trim() == "ok";
}, args.Contains("tombstoned"));
Console.Write(host.Screen());
string line;
while (!host.Closed && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    try
    {
        host.Do(line);
    }
    catch (Exception ex) when (ex is ArgumentException || ex is FormatException)
    {
        Console.WriteLine(ex.Message);
    }
    Console.Write(host.Screen());
}
