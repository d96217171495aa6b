/*
 * Sends SNMP PDUs over UDP and takes one datagram back as the reply, either on the caller's thread
 * or on a delegate pool thread. SyncRequest encodes, sends from a fresh socket, receives, decodes
 * into a new SnmpPdu and returns it; RunAsyncQuery does the same but hands the result and a status
 * to the Processes handlers. AsyncRequest starts RunAsyncQuery with BeginInvoke and MyCallBack
 * ends it, with asyncpendingcount counting calls in between. Timeout and logging settings are read
 * when each request runs.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Runtime.CompilerServices;

namespace SnmpSource
{
	/// <summary>
	/// Delegate provided to process the Snmp Pdus
	/// </summary>
	public delegate void AsyncProcesses(SnmpErrorStatus ErrorCode,SnmpPdu s, EndPoint SendToRemoteAddress, EndPoint RecvFromRemoteAddress);
    /// <summary>
    /// Shaped like RunAsyncQuery so that method can be started with BeginInvoke and finished with
    /// EndInvoke.
    /// </summary>
    internal delegate void AsyncQuery(string remoteipaddress, int remoteport, SnmpPdu r1);
	/// <summary>
	/// Summary description for SnmpSession.
	/// </summary>
	public class SnmpSession
	{
        private const string _licenseParameters = "<LicenseParameters><RSAKeyValue><Modulus>PLACEHOLDER_MODULUS</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>PLACEHOLDER_DESIGN_SIGNATURE</DesignSignature><RuntimeSignature>PLACEHOLDER_RUNTIME_SIGNATURE</RuntimeSignature></LicenseParameters>";
		/// <summary>
		/// Multicast handler list; add and remove are synchronized on the session instance so
		/// concurrent subscriptions lose no handlers.
		/// </summary>
		private AsyncProcesses processes;
		/// <summary>
		/// Receive timeout in milliseconds; at 0 the socket option is not set and ReceiveFrom waits
		/// without limit.
		/// </summary>
		private int timeout;
		/// <summary>
		/// Number of AsyncRequest calls whose callback has not yet run; changed only through
		/// Interlocked.
		/// </summary>
		private int asyncpendingcount;
        private AsyncQuery aquery;
		private bool debug;
		private string logfilename;
			
		public event AsyncProcesses Processes
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add{processes += value;} 

			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove{processes -= value;} 
		}

		public SnmpSession()
		{
			this.timeout = 5000;
			this.asyncpendingcount = 0;
            this.aquery = new AsyncQuery(RunAsyncQuery);
			this.debug = false;
			this.logfilename = "";
		}
		
		public SnmpPdu SyncRequest(string remoteipaddress,SnmpPdu r1)
		{
			// Port 161 is the standard SNMP agent port.
			return SyncRequest(remoteipaddress,161,r1);
		}
		public SnmpPdu SyncRequest(string remoteipaddress, int remoteport, SnmpPdu r1)
		{
			string laststron = "";
			IPAddress remoteip = null;
			Socket newsock = null;
			// The reply is decoded into a new PDU whose version is preset from the request;
			// Decoding then replaces it with the version on the wire.
			SnmpPdu r2 = new SnmpPdu();
			r2.Version = r1.Version;
			// Encoding runs outside the try, so its exceptions, such as a version 1
			// incompatibility, reach the caller without the suffix added below.
			byte [] r = r1.Encoding();

			if (newsock == null) 
			{
				newsock = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				//Bind to any port.
				IPEndPoint localEP = new IPEndPoint(IPAddress.Any, 0);
				// Port 0 lets the system pick a free local port; each call owns its socket and the
				// finally block closes it.
				newsock.Bind(localEP);	
				if (this.timeout > 0)
					newsock.SetSocketOption (SocketOptionLevel.Socket, 
					SocketOptionName.ReceiveTimeout, timeout);
			}

			try	
			{
				if (!remoteipaddress.Equals(laststron) || remoteip == null)
				{
					remoteip = null;
					laststron = remoteipaddress;
					try
					{
						// A literal address is parsed first; if that fails the name is resolved by
						// DNS and its first address is used, and an empty list throws into the
						// catch below.
						remoteip = IPAddress.Parse(remoteipaddress);
					}
					catch
					{
						remoteip = null;
					}
					if (remoteip == null)
					{
						IPHostEntry lookupresult = Dns.Resolve (remoteipaddress);
						remoteip = lookupresult.AddressList[0];
					}
				}

				EndPoint remote = new IPEndPoint (remoteip, remoteport);
				// Filled by ReceiveFrom with the sender of whichever datagram arrives first; that
				// datagram is decoded as the reply.
				EndPoint redist = new IPEndPoint(IPAddress.Any,0);
				newsock.SendTo (r, remote);
				string logstr;
				if (IsLogging)
				{
					Logfile.FileName = LogFileName;
					logstr = Logfile.PrepareString(r);
					logstr = "SyncRequest Request:\r\n" + logstr;
					Logfile.Writelog(logstr);
				}			
				byte []buf1 = new byte[16384];
				int r3 = newsock.ReceiveFrom (buf1, ref redist);

				// Copying only r3 bytes gives Decoding an array of the datagram's exact length,
				// for example 48 bytes for a 48-byte reply.
				byte []buf = new byte[r3];
				Array.Copy(buf1, 0, buf, 0, r3);
				if (IsLogging)
				{
					Logfile.FileName = LogFileName;
					string logstr2;
					logstr2 = Logfile.PrepareString(buf);
					logstr2 = "SyncRequest Response:\r\n" + logstr2;
					Logfile.Writelog(logstr2);
				}
				r2.Decoding(buf);	
				return r2;
			} 
			catch(Exception e) 
			{
				// Send, resolution, receive timeout and decoding failures all become a plain
				// Exception with the original message plus a suffix; the original exception type
				// is lost.
				throw new Exception(e.Message + " In SnmpRequest!");			}
			finally
			{
				if (newsock != null) newsock.Close();
			}
		}

		public void AsyncRequest(string remoteipaddress, SnmpPdu r1)
		{
			int remoteport = 161;
			AsyncCallback callback = new AsyncCallback(MyCallBack);
			// Counted up before dispatch and down in the callback, atomically, so concurrent calls
			// lose no counts.
			Interlocked.Increment(ref this.asyncpendingcount);
            // The delegate runs on a pool thread; MyCallBack is called when it finishes.
            this.aquery.BeginInvoke(remoteipaddress, remoteport, r1, callback, null);
		}

		public void AsyncRequest(string remoteipaddress, int remoteport, SnmpPdu r1)
		{
			AsyncCallback callback = new AsyncCallback(MyCallBack);
			Interlocked.Increment(ref this.asyncpendingcount);
            this.aquery.BeginInvoke(remoteipaddress, remoteport, r1, callback, null);
		}

		/// <summary>
		/// Paired with each BeginInvoke from AsyncRequest, which needs EndInvoke to complete the
		/// call.
		/// </summary>
		private void MyCallBack(IAsyncResult result)
		{
			try
			{
				// EndInvoke rethrows any exception from RunAsyncQuery, such as one a Processes handler
				// threw; it ends here, so the callback thread goes on and the count comes down.
				this.aquery.EndInvoke(result);
			}
			catch (Exception)
			{
			}
			Interlocked.Decrement(ref this.asyncpendingcount);
		}

        /// <summary>
        /// Unlike SyncRequest, encoding happens inside the try, so a version-incompatible PDU is
        /// reported to handlers as versionIncompatible, matched by its exception message, instead
        /// of thrown.
        /// </summary>
        private void RunAsyncQuery(string remoteipaddress, int remoteport, SnmpPdu r1)
		{
			string laststron="";
			IPAddress remoteip = null;
			Socket newsock = null;
			SnmpPdu r2 = new SnmpPdu();
			r2.Version = r1.Version;
			if (newsock == null) 
			{
				newsock = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				//Bind to any port.
				IPEndPoint localEP = new IPEndPoint(IPAddress.Any, 0);
				newsock.Bind(localEP);		
				if (this.timeout > 0)
					newsock.SetSocketOption (SocketOptionLevel.Socket, 
						SocketOptionName.ReceiveTimeout, timeout);
			}
			// Stays null when resolution fails before the endpoint is built, and handlers then
			// receive null as the send address.
			EndPoint remote = null;
			EndPoint redist = new IPEndPoint(IPAddress.Any,0);
			SnmpErrorStatus status;

			try	
			{
				try 
				{
					if (!remoteipaddress.Equals(laststron)||remoteip == null)
					{
						remoteip = null;
						laststron = remoteipaddress;
						try
						{
							remoteip = IPAddress.Parse(remoteipaddress);
						}
						catch
						{
							remoteip = null;
						}
						if (remoteip == null)
						{
							IPHostEntry lookupresult = Dns.Resolve (remoteipaddress);
							remoteip = lookupresult.AddressList[0];
						}
					}
					remote = new IPEndPoint (remoteip, remoteport);

					byte[] r = r1.Encoding();
			
					//Send using first Socket
					newsock.SendTo (r, remote);
					string logstr;
					if (IsLogging)
					{
						Logfile.FileName = LogFileName;
						logstr = Logfile.PrepareString(r);
						logstr = "AsyncRequest Request:\r\n" + logstr;
						Logfile.Writelog(logstr);
					}	
					
					byte []buf1 = new byte[16384];
					int r3 = newsock.ReceiveFrom (buf1, ref redist);
					byte []buf = new byte[r3];
					Array.Copy(buf1, 0, buf, 0, r3);
					if (IsLogging)
					{
						Logfile.FileName = LogFileName;
						string logstr2;
						logstr2 = Logfile.PrepareString(buf);
						logstr2 = "AsyncRequest Response:\r\n" + logstr2;
						Logfile.Writelog(logstr2);
					}
					r2.Decoding(buf);
					// On success handlers get the agent's own error status from the reply.
					status = r2.ErrorStatus;
				} 
				catch(Exception e) 
				{
					// Every other failure, including resolution, timeout and decoding errors, is
					// reported as socketErr with r2 holding whatever was decoded.
					if (e.Message.Equals("Version1 does not support this type of PDU"))
						status = SnmpErrorStatus.versionIncompatible;
					else status = SnmpErrorStatus.socketErr;
				}
				// The handlers run once, after the catch, so one that throws is not run again with
				// socketErr; with no handler attached the result is dropped.
				if (processes != null)
					processes(status,r2,remote,redist);
			} 
			finally	
			{
				if (newsock != null)
				{
					newsock.Close();
					newsock = null;
				}
			}
		}
		
		public int Timeout
		{
			get{return this.timeout;}
			set 
			{
				// Negative values are stored as 0, which leaves the receive timeout unset.
				if (value < 0)
					this.timeout = 0;
				else
					this.timeout = value;
			}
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

		/// <summary>
		/// Returns to 0 once the callback of every started request has run.
		/// </summary>
		public int AsyncPendingCount
		{
			get{return this.asyncpendingcount;}
		}
	}
}
