using System;

/// <summary>
/// The start: a player that builds the room's scene and takes the host's commands from standard
/// input, one a line, printing all that the scripts log. The data folder is the first argument.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        using (Host host = new Host(args.Length > 0 ? args[0] : "player/data"))
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                host.Send(line);
            }
            host.Wait(1);
        }
    }
}
