// Starts the game the way Unity's player does for a player, and reads the player's commands,
// one a line, from standard input until it ends or the game quits.
using System;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Host host = new Host();
            Console.WriteLine(Host.Help);
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                string output = host.Execute(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
            }
        }
    }
}
