/*
 * Reads command-line flags for a scene name, a data directory, a simulated network reachability
 * and record mode, then starts a Session with them and runs it on standard input. It returns 2 on
 * an unknown argument and 0 once the run ends.
 */
using System;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// dotnet run --project player [-- --scene NAME] [--data DIR] [--network [none|carrier|wifi]] [--record]
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = null, data = null;
			var network = NetworkReachability.NotReachable;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--scene": scene = args[++i]; break;
					case "--data": data = args[++i]; break;
					case "--record": Session.RecordMode = true; break;
					case "--network":
						network = NetworkReachability.ReachableViaLocalAreaNetwork;
						// With no value, or with another flag next, "--network" means wifi (local
						// area network).
						if (i + 1 < args.Length && !args[i + 1].StartsWith("--"))
						{
							string v = args[++i];
							// Any value other than "none" or "carrier", such as "wifi", also gives
							// local area network.
							network = v == "none" ? NetworkReachability.NotReachable : v == "carrier" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.ReachableViaLocalAreaNetwork;
						}
						break;
					default: Console.Error.WriteLine("unknown argument: " + args[i]); return 2;
				}
			}
			var session = new Session();
			// Without "--data" the session uses Session.DefaultDataDir, and the scene stays null
			// when "--scene" is not given.
			session.Start(scene, data ?? Session.DefaultDataDir, network);
			session.Run(Console.In);
			return 0;
		}
	}
}
