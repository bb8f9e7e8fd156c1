// The phone stand-in's start: the app runs as it ran on the phone, one command a line from input:
// tap N, type N TEXT, check N, tab NAME, back, scan TEXT, wait SECONDS, an alert's button, quit.
var phone = PhoneHost.Phone.Start();
Console.WriteLine(phone.Screen());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim().Length == 0)
        continue;
    Console.WriteLine("> " + line.Trim());
    Console.WriteLine(phone.Do(line));
}
