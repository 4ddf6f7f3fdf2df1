using System;

public static class Program
{
	public static void Main()
	{
		Host.Start();
		Host.Run(Console.In, Console.Out);
	}
}
