// The start: reads host commands from standard input and runs the game from the logo scene on.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        // The data folder comes from --data when a value follows it, else from GAME_DATA, else
        // from GameData under the working directory. It is made absolute and created before the
        // host starts.
        string dataPath = Environment.GetEnvironmentVariable("GAME_DATA");
        int option = Array.IndexOf(args, "--data");
        if (option >= 0 && option + 1 < args.Length)
        {
            dataPath = args[option + 1];
        }
        dataPath = Path.GetFullPath(string.IsNullOrEmpty(dataPath) ? "GameData" : dataPath);
        Directory.CreateDirectory(dataPath);
        var host = new GameHost(dataPath);
        string line;
        // Stops at the end of input or at a line reading quit. Each line is echoed after "> ", and
        // an exception is printed while the loop goes on.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            try
            {
                string output = host.Execute(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
        return 0;
    }
}
