// Stand-in for the phone (not rebuilt): reads commands from standard input, one a line, and shows
// the current page as text after each.
using System;
using VALTETIA.Host;

var phone = Phone.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase))
        break;
    phone.Execute(line);
}
