using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("GameServer");
        return 0;
    }
}
