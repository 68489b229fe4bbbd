using System;

/// <summary>
/// The start: loads the game with its prefs file (default prefs.txt), shows the screen, then
/// carries out one command a line from standard input until it ends.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Begin(args.Length > 0 ? args[0] : "prefs.txt");
        Host.Show();
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Host.Do(line);
        }
    }
}
