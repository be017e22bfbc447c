// The start: a console program standing in for the Unity engine's player. It builds the game's scene and
// reads one command a line from standard input (see the README).
using System;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host host = new Host(Console.Out);
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!host.Execute(line))
                    break;
            }
        }
    }
}
