// Stand-in for the phone's user: launches the app, prints its screen, then runs the commands read
// from standard input (one a line) until "quit" or the end of input, printing each screen.
using System;

namespace Device
{
    public static class Program
    {
        public static void Main()
        {
            var phone = new Phone();
            Console.Write(phone.Launch());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                Console.WriteLine("> " + line);
                Console.Write(phone.Do(line));
                if (line == "quit")
                    break;
            }
        }
    }
}
