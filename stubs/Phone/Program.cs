// Stand-in for the phone's shell: starts the app on the stand-in phone, then hands it one typed command a
// line until "quit" or the end of input. Options: --no-compass, --store DIR.
using System;
using System.IO;
using System.Linq;
using WindowsPhone;

int storeOption = Array.IndexOf(args, "--store");
string store = storeOption >= 0 ? args[storeOption + 1] : Path.Combine(Path.GetTempPath(), "ezcompass-isolated-storage");
Emulator phone = new Emulator(Console.Out, store, !args.Contains("--no-compass"));
phone.Start(typeof(EzCompass.App));
for (string line; !phone.Ended && (line = Console.ReadLine()) != null;)
{
    phone.Execute(line);
}
phone.Execute("quit");
