/*
 * Keeps the ordered variable bindings of one PDU in a synchronized ArrayList and converts them to
 * and from the BER sequence of bindings. Encode wraps each variable's own sequence, in list order,
 * in one outer sequence; Decode empties the list and rebuilds it from such a sequence.
 */
using System;
using System.Collections;

namespace SnmpSource
{
	public class SnmpVarCollection : ICollection
	{
		private ArrayList _variables;

		public SnmpVarCollection()
		{
			_variables = ArrayList.Synchronized(new ArrayList());
		}
		
		public void Add (SnmpVariable snmpvariable)
		{
			this._variables.Add(snmpvariable);
		}

		public void Clear ()
		{
			_variables.Clear();
		}

		public void CopyTo(Array array,int index)
		{
			_variables.CopyTo(array,index);
		}

		/// <summary>
		/// Every child must itself be a sequence; any other wrapper throws, leaving only the
		/// bindings decoded so far in the list.
		/// </summary>
		internal void Decode(SnmpSequence varbindings)
		{
			SnmpVariable var = null;
			this._variables.Clear();
			foreach (SnmpBase sb in varbindings.SnmpObjects)
			{
				//SnmpVariableBinding
				if (sb.GetType() == typeof(SnmpSequence))
				{
					var = new SnmpVariable();
					var.Decode((SnmpSequence) sb);
					this._variables.Add(var);
				}
				else throw new ApplicationException("SnmpVarCollection: Wrong type.");
			}
		}
	
		internal SnmpSequence Encode()
		{
			SnmpSequence varbindings = new SnmpSequence();
			foreach (SnmpVariable var in this._variables)
			{
				varbindings.SnmpObjects.Add(var.Encode());
			}
			return varbindings;
		}

		public IEnumerator GetEnumerator ()
		{
			return _variables.GetEnumerator();
		}

		public void Remove (SnmpVariable snmpvariable)
		{
			_variables.Remove(snmpvariable);
		}

		/// <summary>
		/// Unlike Remove(SnmpVariable), which does nothing for a variable not in the list, an index
		/// outside 0 to Count-1 throws.
		/// </summary>
		public void Remove (int index)
		{
			if ((index <= -1) || (index >= this._variables.Count))
				throw new IndexOutOfRangeException();
			_variables.RemoveAt(index);
		}

		public int Count
		{
			get{return _variables.Count;}
		}

		public bool IsSynchronized
		{
			get{return _variables.IsSynchronized;}
		}

		public SnmpVariable this[int index]
		{
			get 
			{
				if ((index <= -1) || (index >= _variables.Count))
					throw new IndexOutOfRangeException();
				return (SnmpVariable)_variables[index];
			}
		}

		public object SyncRoot
		{
			get{return _variables.SyncRoot;}
		}


	}
}
