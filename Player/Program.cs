using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("Player");
        return 0;
    }
}
