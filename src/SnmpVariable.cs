/*
 * Holds one variable binding, an OID string with a type code and a value, and converts it to and
 * from the two-element BER sequence used in PDUs. The type code is an int so it can also carry
 * four codes with no SnmpVarType member. CreateSnmpVariable checks that the value's .NET type fits
 * the chosen SNMP type, Encode turns the stored value into the matching wrapper, and Decode maps
 * the wrapper type back to a code and copies its Data property into the value.
 */
using System;

namespace SnmpSource
{
	/// <summary>
	/// SnmpVariable, objectname with a value.
	/// </summary>
	public class SnmpVariable
	{
		/// <summary>
		/// These equal the BER tags 0x45, 0x80, 0x81 and 0x82 listed in EnumBERTag for NSAP and the
		/// three exception markers.
		/// </summary>
		private const int NsapType = 69;
		private const int NoSuchObjectType = 128;
		private const int NoSuchInstanceType = 129;
		private const int EndOfMibViewType = 130;

		private string _oid;
		private int _type;
		private object _value;
        /// <summary>
        /// Raw octets: set by Decode from an octet string and by the Data setter when a byte array
        /// is assigned; the setter resets it to null for any other value.
        /// </summary>
        private byte[] _BinData;

		public SnmpVariable()
		{
			_oid = "";
			_value = null;
            _BinData = null;
			_type = (int) SnmpVarType.Null;
		}

		static public SnmpVariable CreateSnmpVariable(string objectidentifier)
		{
			// The value is null and the type Null, so Encode writes an SnmpNull for it.
			return SnmpVariable.CreateSnmpVariable(objectidentifier, null, SnmpVarType.Null);
		}


	    static public SnmpVariable CreateSnmpVariable (string objectidentifier, object val, SnmpVarType type)
		{
			SnmpVariable var = new SnmpVariable();
			if (objectidentifier.Length == 0)
			{
				throw new ApplicationException("Objectidentifier should not be empty string.");
			}

			// Each checked case calls val.GetType(), so a null value throws NullReferenceException
			// there; the Null type accepts any value. The match is exact: an int given for
			// COUNTER32 is rejected, not converted.
			switch (type)
			{
				case SnmpVarType.COUNTER32: 
                    if (val.GetType() != typeof(uint))
						throw new ApplicationException("Counter32, Gauge32, TimerTicks and UnsignedInteger should be uint type.");
					break;

                case SnmpVarType.GAUGE32: 
                    if (val.GetType() != typeof(uint))
                        throw new ApplicationException("Counter32, Gauge32, TimerTicks and UnsignedInteger should be uint type.");
                    break;
                case SnmpVarType.TIMERTICKS: 
                    if (val.GetType() != typeof(uint))
                        throw new ApplicationException("Counter32, Gauge32, TimerTicks and UnsignedInteger should be uint type.");
                    break;
				case SnmpVarType.UINT: 
                    if (val.GetType() != typeof(uint))
						throw new ApplicationException("Counter32, Gauge32, TimerTicks and UnsignedInteger should be uint type.");
					break;

				case SnmpVarType.OID: 
                    if (val.GetType() != typeof(string))
						throw new ApplicationException("OID, IPAddress, NSAP and Opaque should be string type.");
					break;

				case SnmpVarType.IP: 
                    if (val.GetType() != typeof(string))
						throw new ApplicationException("OID, IPAddress, NSAP and Opaque should be string type.");
					break;

				case SnmpVarType.OPAQUE: 
                    if (val.GetType() != typeof(string))
						throw new ApplicationException("OID, IPAddress, NSAP and Opaque should be string type.");
					break;

				case (SnmpVarType) NsapType: 
                    if (val.GetType() != typeof(string))
						throw new ApplicationException("OID, IPAddress, NSAP and Opaque should be string type.");
					break;

				case SnmpVarType.INT: 
                    if (val.GetType() != typeof(int))
						throw new ApplicationException("Integer should be int type.");
					break;

				case SnmpVarType.COUNTER64: 
					if (val.GetType() != typeof(ulong))
						throw new ApplicationException("Counter64 should be ulong type.");
					break;

				case SnmpVarType.STRING: 
					// Both forms are kept as given; Encode picks the octet string constructor by
					// which one it finds.
					if ((val.GetType() != typeof(string)) && (val.GetType() != typeof(byte[])))
							throw new ApplicationException("OctetString should be string type.");
					break;
			}

			var.OID = objectidentifier;
			var._type = (int) type;
			// Assigned to the field, not through Data, so _BinData stays null even when a byte
			// array is given.
			var._value = val;
			return var;		
		}

		internal void Decode(SnmpSequence var)
		{
			if (var.SnmpObjects.Count != 2)
				throw new ApplicationException("SnmpVariable: Variable sequence error.");
			// Cleared first so a value wrapper without a Data property leaves Data null.
			_value = null;
			if (var.SnmpObjects[0].GetType() != typeof(SnmpObjectIdentifier))
				throw new ApplicationException("SnmpVarialbe: Object Identifier error.");
			OID = ((SnmpObjectIdentifier)var.SnmpObjects[0]).Data;

			SnmpBase sb = var.SnmpObjects[1];
			System.Type t = sb.GetType();
			// Types are compared exactly; a wrapper type missing from this chain leaves _type
			// unchanged.
			if (t == typeof(SnmpNull))
				_type = (int) SnmpVarType.Null;
			else if (t == typeof(SnmpInteger))
				_type = (int) SnmpVarType.INT;
			else if (t == typeof(SnmpOctetString))
            {
				_type = (int) SnmpVarType.STRING;
                this._BinData = ((SnmpOctetString)sb).VArray;
            }
			else if (t == typeof(SnmpObjectIdentifier))
				_type = (int) SnmpVarType.OID;
			else if (t == typeof(SnmpIPAddress))
				_type = (int) SnmpVarType.IP;
			else if (t == typeof(SnmpCounter32))
				_type = (int) SnmpVarType.COUNTER32;
			else if (t == typeof(SnmpGauge32))
				_type = (int) SnmpVarType.GAUGE32;
			else if (t == typeof(SnmpTimerTicks))
				_type = (int) SnmpVarType.TIMERTICKS;
			else if (t == typeof(SnmpOpaque))
				_type = (int) SnmpVarType.OPAQUE;
			else if (t == typeof(SnmpNsap))
				_type = NsapType;
			else if (t == typeof(SnmpCounter64))
				_type = (int) SnmpVarType.COUNTER64;
			else if (t == typeof(SnmpUnsignedInteger))
				_type = (int) SnmpVarType.UINT;
			else if (t == typeof(SnmpNoSuchObject))
				_type = NoSuchObjectType;
			else if (t == typeof(SnmpNoSuchInstance))
				_type = NoSuchInstanceType;
			else if (t == typeof(SnmpEndOfMibView))
				_type = EndOfMibViewType;
			
			// The value comes by reflection from any property named Data, so its .NET type is
			// whatever the wrapper exposes.
			System.Reflection.PropertyInfo pi = t.GetProperty("Data");
			if (pi != null)
				_value = pi.GetValue(sb, null);
		}
		
		/// <summary>
		/// Each path adds the OID wrapper first; a type code without a case yields a sequence
		/// holding only that child.
		/// </summary>
		internal SnmpSequence Encode()
		{
			SnmpSequence var = new SnmpSequence();
			var.SnmpObjects.Add(new SnmpObjectIdentifier(this._oid));
			switch (this._type)
			{
				// Counter32 alone checks the value's type and writes 0 for null or a non-uint; the
				// numeric cases below check only null and cast, so a boxed value of another type
				// throws InvalidCastException.
				case (int) SnmpVarType.COUNTER32:
			        if ((_value != null) && (_value.GetType() == typeof(uint)))
					    var.SnmpObjects.Add(new SnmpCounter32((uint)this._value));
				    else var.SnmpObjects.Add(new SnmpCounter32(0));
					return var;
                case (int)SnmpVarType.GAUGE32:
                    if (_value == null)
                        var.SnmpObjects.Add(new SnmpGauge32(0));
                    else var.SnmpObjects.Add(new SnmpGauge32((uint)this._value));
					return var;

				case (int) SnmpVarType.TIMERTICKS:
                    if (_value == null)
                        var.SnmpObjects.Add(new SnmpTimerTicks(0));
                    else var.SnmpObjects.Add(new SnmpTimerTicks((uint)this._value));
					return var;
				
				case (int) SnmpVarType.OPAQUE: 
				    if (_value == null)
					    var.SnmpObjects.Add(new SnmpOpaque(""));
				    else var.SnmpObjects.Add(new SnmpOpaque((string)this._value));
					return var;

				case NsapType:
					if (_value == null)
						var.SnmpObjects.Add(new SnmpNsap(""));
					else var.SnmpObjects.Add(new SnmpNsap((string)this._value));
					return var;

				case (int) SnmpVarType.COUNTER64:
					if (_value == null)
						var.SnmpObjects.Add(new SnmpCounter64(0));
					else var.SnmpObjects.Add(new SnmpCounter64((ulong)this._value));
					return var;

				case (int) SnmpVarType.UINT:
                    if (_value == null)
						var.SnmpObjects.Add(new SnmpUnsignedInteger(0));
				    else var.SnmpObjects.Add(new SnmpUnsignedInteger((uint)this._value));
					return var;

				case (int) SnmpVarType.INT:
					if (_value != null)
					{
						int i = (int) this._value;
						var.SnmpObjects.Add(new SnmpInteger(i));
					}
					else var.SnmpObjects.Add(new SnmpInteger(0));
					return var;

				// Null becomes an empty octet string, a string uses the string constructor, and
				// any other value is cast to byte[].
				case (int) SnmpVarType.STRING:
					if (this._value == null)
						var.SnmpObjects.Add(new SnmpOctetString(""));
					else 
					{						
						string s;
						if (this._value.GetType() == typeof(String))
						{
							s = (String) this._value;
							var.SnmpObjects.Add(new SnmpOctetString(s));
							return var;
						}
						else
						{
							byte[] b = (byte[])this._value;
							var.SnmpObjects.Add(new SnmpOctetString(b));
						}
					}
					return var;

				// Unlike the numeric types, which fall back to 0, OID and IP values must not be
				// null.
				case (int) SnmpVarType.OID:
					if (_value == null)
					{
						throw new ApplicationException("NULL value not allowed for ObjectIdentifier variable types");
					}
					else
					{
                        string s = (string) this._value;
                        var.SnmpObjects.Add(new SnmpObjectIdentifier(s));
					}
					return var;

				case (int) SnmpVarType.IP:
					if (_value == null)
					{
						throw new ApplicationException("NULL value not allowed for IPAddress variable types");
					}
					else
					{
                        string s = (string) this._value;
                        var.SnmpObjects.Add(new SnmpIPAddress(s));
					}
					return var;
					
				// For Null and the three marker codes the stored value is ignored.
				case (int) SnmpVarType.Null:
					var.SnmpObjects.Add(new SnmpNull());
					return var;
					
				case NoSuchObjectType:
					var.SnmpObjects.Add(new SnmpNoSuchObject());
					return var;

				case NoSuchInstanceType:
					var.SnmpObjects.Add(new SnmpNoSuchInstance());
					return var;

				case EndOfMibViewType:
					var.SnmpObjects.Add(new SnmpEndOfMibView());
					return var;				

				default:return var;
			}
		}

		public string OID
		{
			get{return _oid;}
			set 
			{
				if (value != null)
                        _oid = value;
				else _oid = "";
			}
		}

		/// <summary>
		/// Accepts any int; Encode writes only the OID for a code it does not handle.
		/// </summary>
		public int Type
		{
			get{return _type;}
			set {_type = value;}
		}

		/// <summary>
		/// Keeps _BinData in step: a byte array is mirrored there, any other value clears it.
		/// </summary>
		public object Data
		{
			get{return _value;}
			set
			{
				_value = value;
				if ((_value != null) && (_value.GetType() == typeof(byte[])))
					_BinData = (byte[])_value;
				else _BinData = null;
			}
		}

        public byte[] BinData
        { get { return this._BinData; } }
	}
}
