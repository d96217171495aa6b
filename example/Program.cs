/*
 * Command-line sample that picks a job from its first argument: a version 2c GET of the given OIDs
 * from a host and port, reading MIB files into one XML document, or listening for traps for some
 * seconds. Any other argument shape prints usage and returns 1.
 */
using System;
using System.Net;
using System.Threading;
using SnmpSource;
using SnmpSource.Mib;

namespace SnmpSource.Example
{
	/// <summary>
	/// A caller's use of the library: a v2c GET, reading MIB files, and listening for traps.
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			// Five arguments or more means at least one OID after host, port and community.
			if (args.Length >= 5 && args[0] == "get")
			{
				SnmpPdu pdu = new SnmpPdu();
				pdu.Version = SnmpVersion.Version2;
				pdu.Community = args[3];
				for (int i = 4; i < args.Length; i++)
					pdu.AddRequestVariables(SnmpVariable.CreateSnmpVariable(args[i]));
				SnmpPdu reply = new SnmpSession().SyncRequest(args[1], int.Parse(args[2]), pdu);
				// An error status is printed, but the bindings are still printed after it.
				if (reply.ErrorStatus != SnmpErrorStatus.noError)
					Console.WriteLine("Error: " + reply.ErrorStatus + " at index " + reply.ErrorIndex);
				Print(reply);
			}
			else if (args.Length >= 2 && args[0] == "mib")
			{
				MibReader reader = new MibReader();
				for (int i = 1; i < args.Length; i++)
					reader.Read(args[i]);
				// Process runs once after all files are read, so a name that a later file defines
				// can still resolve.
				reader.Process();
				reader.XmlDocBuffer.Save(Console.Out);
				Console.WriteLine();
				Console.WriteLine(reader.ErrMsg);
			}
			else if (args.Length == 3 && args[0] == "traps")
			{
				Trap trap = new Trap();
				trap.TrapListenPort = int.Parse(args[1]);
				trap.TrapProcesses += new TrapProcess(OnTrap);
				trap.Enable();
				Thread.Sleep(int.Parse(args[2]) * 1000);
				trap.Disable();
			}
			else
			{
				Console.WriteLine("Usage: Example.exe get HOST PORT COMMUNITY OID...");
				Console.WriteLine("       Example.exe mib FILE...");
				Console.WriteLine("       Example.exe traps PORT SECONDS");
				return 1;
			}
			return 0;
		}

		static void OnTrap(SnmpPdu pdu, EndPoint sender)
		{
			Console.WriteLine("Trap from " + sender + ": " + pdu.PduType);
			Print(pdu);
		}

		static void Print(SnmpPdu pdu)
		{
			foreach (SnmpVariable v in pdu.InnerVariables)
				Console.WriteLine(v.OID + " " + (SnmpVarType)v.Type + " " + v.Data);
		}
	}
}
