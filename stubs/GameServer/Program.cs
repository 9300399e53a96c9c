// Game server stand-in: console entry for the stand-in of the SocialReward remote game service.
// Usage: GameServer [prefix]  (default http://127.0.0.1:5180/); runs until Enter, end of input or Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5180/";
			Server server = new Server(prefix);
			server.Start();
			Console.WriteLine("[server] listening on " + prefix + " (Enter or Ctrl+C stops)");

			ManualResetEvent done = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			new Thread(() => { Console.In.ReadLine(); done.Set(); }) { IsBackground = true }.Start();
			done.WaitOne();
			server.Stop();
		}
	}
}
