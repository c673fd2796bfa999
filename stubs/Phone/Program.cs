// The start of the phone stand-in: one command a line from standard input, the screen after each.
using System;

var phone = new Phone.Phone(args.Length > 0 && args[0] == "ios" ? "iOS" : "Android");
Console.Write(phone.Start());
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Console.Write(phone.Run(line));
}
