/*
 * Runs SnmpSession against a UDP peer on loopback in the same process, where Answer decodes
 * requests on a background task and replies. The tests check sync replies, logging and timeouts.
 * They also check how AsyncRequest reports results through Processes and counts pending requests
 * in AsyncPendingCount.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SnmpSource;
using Xunit;

namespace SnmpSource.Tests
{
	public class SessionTests
	{
		/// <summary>
		/// A UDP socket on 127.0.0.1, on a port picked free, that plays the agent or the trap
		/// listener's peer.
		/// </summary>
		internal static UdpClient Peer()
		{
			return new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
		}

		internal static int Port(UdpClient peer)
		{
			return ((IPEndPoint)peer.Client.LocalEndPoint).Port;
		}

		/// <summary>
		/// Answers count requests with a Response built from each: the same request ID, and every
		/// binding set to the string "v:" followed by its OID.
		/// </summary>
		static void Answer(UdpClient agent, int count)
		{
			// Each Receive waits at most 5 seconds and then throws, which ends the task, so it
			// cannot block forever when fewer requests arrive.
			agent.Client.ReceiveTimeout = 5000;
			Task.Run(() =>
			{
				for (int i = 0; i < count; i++)
				{
					IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
					SnmpPdu request = new SnmpPdu();
					request.Decoding(agent.Receive(ref from));
					SnmpPdu reply = new SnmpPdu();
					// Copying version, community and request ID makes the reply match what the
					// session sent, so a version 1 request gets a version 1 reply.
					reply.Version = request.Version;
					reply.Community = request.Community;
					reply.PduType = EnumPduType.ResponsePdu;
					reply.RequestID = request.RequestID;
					foreach (SnmpVariable v in request.InnerVariables)
						reply.AddRequestVariables(SnmpVariable.CreateSnmpVariable(v.OID, "v:" + v.OID, SnmpVarType.STRING));
					byte[] bytes = reply.Encoding();
					agent.Send(bytes, bytes.Length, from);
				}
			});
		}

		static SnmpPdu Get(SnmpVersion version, string oid)
		{
			SnmpPdu pdu = new SnmpPdu();
			pdu.Version = version;
			pdu.RequestID = 77;
			pdu.AddRequestVariables(SnmpVariable.CreateSnmpVariable(oid));
			return pdu;
		}

		[Fact]
		public void SyncRequestReturnsTheReplyAndLogsBothPackets()
		{
			string log = Path.GetTempFileName();
			using (UdpClient agent = Peer())
			{
				Answer(agent, 2);
				SnmpSession session = new SnmpSession();
				session.Timeout = 5000;
				session.IsLogging = true;
				session.LogFileName = log;

				SnmpPdu reply = session.SyncRequest("127.0.0.1", Port(agent), Get(SnmpVersion.Version2, "1.3.6.1.2.1.1.5.0"));
				// This request goes to localhost by name and as version 1, so name resolution and
				// the version 1 path are covered too.
				SnmpPdu byName = session.SyncRequest("localhost", Port(agent), Get(SnmpVersion.Version1, "1.3.6.1.2.1.1.6.0"));

				Assert.Equal(EnumPduType.ResponsePdu, reply.PduType);
				Assert.Equal(77, reply.RequestID);
				Assert.Equal("v:1.3.6.1.2.1.1.5.0", reply.InnerVariables[0].Data);
				Assert.Equal(SnmpVersion.Version1, byName.Version);
				Assert.Equal("v:1.3.6.1.2.1.1.6.0", byName.InnerVariables[0].Data);
			}
			// Each packet is logged under its heading, followed by a hex dump whose first line
			// starts at offset zero.
			string text = File.ReadAllText(log);
			Assert.Contains("SyncRequest Request:\r\n000000  30 ", text);
			Assert.Contains("SyncRequest Response:\r\n000000  30 ", text);
			File.Delete(log);
		}

		[Fact]
		public void SyncRequestWithoutReplyTimesOut()
		{
			using (UdpClient silent = Peer())
			{
				SnmpSession session = new SnmpSession();
				session.Timeout = 300;
				// Assert.Throws<Exception> demands that exact type, so SyncRequest must throw a
				// plain Exception once the 300 ms timeout passes.
				Exception e = Assert.Throws<Exception>(() => session.SyncRequest("127.0.0.1", Port(silent), Get(SnmpVersion.Version2, "1.3.6.1.2.1.1.5.0")));
				Assert.EndsWith(" In SnmpRequest!", e.Message);
			}
		}

		[Fact]
		public void AsyncRequestHandsEachReplyToProcesses()
		{
			using (UdpClient agent = Peer())
			{
				Answer(agent, 1);
				SnmpSession session = new SnmpSession();
				SnmpErrorStatus status = SnmpErrorStatus.genErr;
				SnmpPdu reply = null;
				ManualResetEvent done = new ManualResetEvent(false);
				// The handler runs on another thread, so the event tells the test when the status
				// and PDU are in place.
				session.Processes += (code, pdu, to, from) => { status = code; reply = pdu; done.Set(); };

				session.AsyncRequest("127.0.0.1", Port(agent), Get(SnmpVersion.Version2, "1.3.6.1.2.1.1.5.0"));

				Assert.True(done.WaitOne(5000));
				Assert.Equal(SnmpErrorStatus.noError, status);
				Assert.Equal("v:1.3.6.1.2.1.1.5.0", reply.InnerVariables[0].Data);
				Assert.True(SpinWait.SpinUntil(() => session.AsyncPendingCount == 0, 5000));
			}
		}

		[Fact]
		public void AsyncRequestReportsVersionAndSocketErrors()
		{
			using (UdpClient silent = Peer())
			{
				SnmpSession session = new SnmpSession();
				session.Timeout = 300;
				List<SnmpErrorStatus> codes = new List<SnmpErrorStatus>();
				// The handler throws after recording, so the test checks that a failing Processes
				// handler does not stop pending requests from clearing; the lock guards the list
				// across callback threads.
				session.Processes += (code, pdu, to, from) => { lock (codes) codes.Add(code); throw new InvalidOperationException(); };
				SnmpPdu bulk = Get(SnmpVersion.Version1, "1.3.6.1.2.1.2");
				bulk.PduType = EnumPduType.GetBulkPdu;

				session.AsyncRequest("127.0.0.1", Port(silent), bulk);
				// Waiting for zero before each next request fixes the order of codes: a version 1
				// GetBulk, a timeout, then an unresolvable host.
				Assert.True(SpinWait.SpinUntil(() => session.AsyncPendingCount == 0, 5000));
				session.AsyncRequest("127.0.0.1", Port(silent), Get(SnmpVersion.Version2, "1.3.6.1.2.1.1.5.0"));
				Assert.True(SpinWait.SpinUntil(() => session.AsyncPendingCount == 0, 5000));
				// A name with an empty label fails to resolve on this machine, without a query.
				session.AsyncRequest("bad..host", Port(silent), Get(SnmpVersion.Version2, "1.3.6.1.2.1.1.5.0"));
				Assert.True(SpinWait.SpinUntil(() => session.AsyncPendingCount == 0, 5000));

				Assert.Equal(new SnmpErrorStatus[] { SnmpErrorStatus.versionIncompatible, SnmpErrorStatus.socketErr, SnmpErrorStatus.socketErr }, codes.ToArray());

				// With no Processes handler attached, a timed-out request must still leave the
				// pending count.
				SnmpSession unheard = new SnmpSession();
				unheard.Timeout = 300;
				unheard.AsyncRequest("127.0.0.1", Port(silent), Get(SnmpVersion.Version2, "1.3.6.1.2.1.1.5.0"));
				Assert.True(SpinWait.SpinUntil(() => unheard.AsyncPendingCount == 0, 5000));
			}
		}
	}
}
