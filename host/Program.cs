// The host's part: starts the game's persistent objects and first scene, then reads typed commands.
using System;

namespace YatzyHost
{
    public static class Program
    {
        public static void Main()
        {
            Host.Boot();
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!Host.Execute(line, Console.Out)) break;
            Host.Quit();
        }
    }
}
