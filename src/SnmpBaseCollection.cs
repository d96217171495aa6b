using System;
using System.Collections;

namespace SnmpSource
{
	/// <summary>
	/// Summary description for SnmpBaseCollection.
	/// </summary>
	internal class SnmpBaseCollection : ICollection
	{
		/// <summary>
		/// Required storage for snmpobject.
		/// </summary>
		private System.Collections.ArrayList members;

		/// <summary>
		/// Intializes a new instance of the SnmpBaseCollection class.
		/// </summary>
		public SnmpBaseCollection()
		{
            members = ArrayList.Synchronized(new ArrayList());
		}
		/// <summary>
		/// Adds a snmpobject into the members.
		/// </summary>
		/// <param name="snmpobject">SnmpBase</param>
		public void Add(SnmpBase snmpobject)
		{
			members.Add(snmpobject);
		}
		/// <summary>
		/// Clears all the snmpobjects in the members.
		/// </summary>
		public void Clear()
		{
			members.Clear();
		}
		/// <summary>
		/// Copys a part of members to the array.
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(Array array, int index)
		{
			members.CopyTo(array, index);
		}
		/// <summary>
		/// Gets the enumerator.
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			return members.GetEnumerator();
		}
		/// <summary>
		/// Removes the specific snmpobject object.
		/// </summary>
		/// <param name="snmpobject"></param>
		public void Remove(SnmpBase snmpobject)
		{
			members.Remove(snmpobject);
		}
		/// <summary>
		/// Removes the snmpobject by input index.
		/// </summary>
		/// <param name="index"></param>
		public void Remove(int index)
		{
			if ((index <= -1)||(index >= members.Count))
			{
				throw new  System.IndexOutOfRangeException();
			}
			members.RemoveAt(index);
		}
		/// <summary>
		/// Gets the number of the snmpobject in members.
		/// </summary>
		public int Count
		{
			get
			{
				return members.Count;
			}
		}
		/// <summary>
		/// Gets the flag that indicates members is synchronized.
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return members.IsSynchronized;
			}
		}
		/// <summary>
		/// Access the object by index.
		/// </summary>
		public SnmpBase this[int index]
		{
			get 
			{
				if ((index <= -1)||(index >= members.Count))
				{
					throw new  System.IndexOutOfRangeException();
				}						
				return (SnmpBase)members[index];
			}
		}
		/// <summary>
		/// Gets the SyncRoot of the members.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return members.SyncRoot;
			}
		}
	}
}
