using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SnmpSource;
using Xunit;

namespace SnmpSource.Tests
{
	public class TrapTests
	{
		static int FreePort()
		{
			using (UdpClient probe = SessionTests.Peer())
				return SessionTests.Port(probe);
		}

		static void Send(SnmpPdu pdu, int port)
		{
			using (UdpClient sender = SessionTests.Peer())
			{
				byte[] bytes = pdu.Encoding();
				sender.Send(bytes, bytes.Length, new IPEndPoint(IPAddress.Loopback, port));
			}
		}

		[Fact]
		public void TrapReceivesV1AndV2TrapsAcrossDisableAndEnable()
		{
			string log = Path.GetTempFileName();
			List<SnmpPdu> received = new List<SnmpPdu>();
			AutoResetEvent arrived = new AutoResetEvent(false);
			Trap trap = new Trap();
			trap.IsLogging = true;
			trap.LogFileName = log;
			trap.TrapListenPort = FreePort();
			trap.Enable();

			// A trap before any handler is attached, and bytes that do not decode, are dropped.
			SnmpPdu early = PduTests.V1Trap();
			early.V1GenericTrap = SnmpV1TrapType.coldStart;
			Send(early, trap.TrapListenPort);
			using (UdpClient sender = SessionTests.Peer())
				sender.Send(new byte[] { 1, 2, 3 }, 3, new IPEndPoint(IPAddress.Loopback, trap.TrapListenPort));
			Thread.Sleep(500);
			// Under load the early trap may still come after the handler is attached; it is left out.
			trap.TrapProcesses += (pdu, from) => { if (pdu.PduType == EnumPduType.TrapV1Pdu && pdu.V1GenericTrap == SnmpV1TrapType.coldStart) return; lock (received) received.Add(pdu); arrived.Set(); };
			Send(PduTests.V1Trap(), trap.TrapListenPort);
			Assert.True(arrived.WaitOne(5000));
			PduTests.AssertIsV1Trap(received[0]);
			Assert.Contains("Trap Packet:", File.ReadAllText(log));

			trap.Disable();
			trap.TrapListenPort = FreePort();
			trap.Enable();
			trap.Enable();
			SnmpPdu v2 = new SnmpPdu();
			v2.Version = SnmpVersion.Version2;
			v2.PduType = EnumPduType.TrapV2Pdu;
			v2.AddRequestVariables(SnmpVariable.CreateSnmpVariable("1.3.6.1.6.3.1.1.4.1.0", "1.3.6.1.6.3.1.1.5.4", SnmpVarType.OID));
			Send(v2, trap.TrapListenPort);
			Assert.True(arrived.WaitOne(5000));
			trap.Disable();

			Assert.Equal(EnumPduType.TrapV2Pdu, received[1].PduType);
			Assert.Equal("1.3.6.1.6.3.1.1.5.4", received[1].InnerVariables[0].Data);
			File.Delete(log);

			// The test host outlives an exception thrown on a pool thread; a program does not.
			Process program = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SnmpSource.Tests.exe") + "\"") { UseShellExecute = false });
			Assert.True(program.WaitForExit(10000));
			Assert.Equal(0, program.ExitCode);
		}

		/// <summary>
		/// Run by the test above as a program of its own: Disable() and a second Enable() while a
		/// receive is pending.
		/// </summary>
		public static int Main()
		{
			Trap trap = new Trap();
			trap.TrapListenPort = FreePort();
			trap.Enable();
			trap.Disable();
			Thread.Sleep(300);
			trap.Enable();
			trap.Enable();
			Thread.Sleep(300);
			trap.Disable();
			Thread.Sleep(300);
			return 0;
		}
	}
}
