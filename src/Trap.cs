using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace SnmpSource
{
	/// <summary>
	/// Delegate define the callback function when a trap is received from network. 
	/// </summary>
	public delegate void TrapProcess(SnmpPdu s,EndPoint RecvFromRemoteAddress);

	/// <summary>
	/// Create a process to listen for Trap from other network device.
	/// May have multiple thread in CLR, Supporting multiple Trap notify.
	/// May be not provide all OIDs to be reported in Additional Information List.
	/// </summary>
	public class Trap
	{
		private TrapProcess trapprocesses;
		private int traplistenport;
		private Socket socket;

		private byte[] buffer;
		private System.Net.EndPoint remote;

		private bool debug;
		private string logfilename;
			
		/// <summary>
		/// Add or remove multicast to process the Trap.
		/// </summary>
		public event TrapProcess TrapProcesses
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add{trapprocesses += value;} 
			
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove{trapprocesses -= value;} 
		}

		/// <summary>
		/// constructor
		/// </summary>
		public Trap()
		{
			this.traplistenport = 162;
			// One shared buffer serves every receive, so only one receive may be outstanding at a
			// time.
			this.buffer = new byte[4800];
			this.socket = null;
			remote = new IPEndPoint(IPAddress.Any,0);
			this.debug = false;
			this.logfilename = "";
		}

		/// <summary>
		/// A packet is copied out of the shared buffer before the next receive reuses it. The
		/// receive is ended on the socket it was started on, which Disable() may have closed.
		/// </summary>
		private void Callback(IAsyncResult result)
		{
			Socket s = (Socket)result.AsyncState;
			try
			{
				int l = s.EndReceiveFrom(result,ref remote);
				byte []r = new byte[l];
				Array.Copy(this.buffer,0,r,0,l);

				string logstr;
				if (IsLogging)
				{
					Logfile.FileName = LogFileName;
					logstr = Logfile.PrepareString(r);
					logstr = "Trap Packet:\r\n" + logstr;
					Logfile.Writelog(logstr);
				}

				SnmpPdu t = new SnmpPdu();
				try
				{
					t.Decoding(r);
					// The first test is always true; a decode failure throws instead. A trap that
					// arrives before any handler is attached is dropped.
					if (t != null && trapprocesses != null)
						trapprocesses(t,remote);
				}
				catch (Exception)
				{
					// A packet that does not decode, or a handler that throws, is dropped, and the
					// listener is armed again below.
				}
				// Re-arms the listener for the next trap; without it only one packet is ever
				// received.
				s.BeginReceiveFrom(this.buffer,0,4800,SocketFlags.None,ref remote,new AsyncCallback(Callback),s);
			}
			catch (ObjectDisposedException)
			{
				// The socket was closed by Disable(): its pending receive ends quietly.
				return;
			}
			catch (Exception e)
			{
				// Any other error of the socket throws here and skips the re-arm, so listening
				// stops.
				throw new Exception("An error occured in trap receiving : " + e.Message);
			}
		}

		/// <summary>
		/// Enable the function for receiving Trap.
		/// </summary>
		public void Enable()
		{
				try 
				{
					// Closing any earlier socket first lets Enable be called again, for example
					// after changing the port.
					Disable();
					this.socket = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
					// Port 162 is the standard trap port; binding fails if another listener holds
					// it.
					this.socket.Bind(new IPEndPoint(IPAddress.Any,this.traplistenport));
					this.socket.BeginReceiveFrom(this.buffer,0,4800,SocketFlags.None,ref remote,new AsyncCallback(Callback),this.socket);
				}
				catch (Exception e)
				{
					throw new Exception("Fail to enable trap receiving. " + e.Message);
				}
		}

		/// <summary>
		/// Disable the function for receiving Trap.
		/// </summary>
		public void Disable()
		{
			if (this.socket != null)
			{
				this.socket.Close();
				this.socket = null;
			}
		}

		/// <summary>
		/// Set or get the Port of port number which Trap Listeninig Process will monitor the packet on.
		/// </summary>
		public int TrapListenPort
		{
			get{return this.traplistenport;}
			set{this.traplistenport = value;}
		}

		public bool IsLogging
		{
			get{return this.debug;}
			set{this.debug = value;}
		}
		public string LogFileName
		{
			get{return this.logfilename;}
			set{this.logfilename = value;}
		}
	}
}
