/*
 * Holds one parsed MIB definition as its name, its token list and its kind, plus a typed list of
 * such definitions. GetString joins the tokens back into one line of text.
 */
using System.Collections;
using System.Text;

namespace SnmpSource.Mib
{
	internal class Element
	{
		#region Declarations
		internal string Name = "";
		internal string[] Contents = null;
		internal MibObjType MibObjType = MibObjType.Unknown;		
		#endregion Declarations

		#region Methods
		internal Element()
		{
		
		}

		internal string GetString()
		{
			StringBuilder sb = new StringBuilder();
			bool first = true;

			foreach(string s in Contents)
			{
				if (first)
				{
					first = false;
				}
				else
				{
 					// A comma sticks to the token before it, and other tokens get one space: "a",
 					// ",", "b" gives "a, b".
 					if (!s.Equals(","))
 					{
						sb.Append(" ");
 					}
				}
				sb.Append(s);
			}

			return sb.ToString();  
		}
		#endregion Methods
	}

	internal class Elements : CollectionBase
	{
		internal Elements(){}

		internal void Add(Element element)
		{
			InnerList.Add(element);
		}

		internal Element this[int index]
		{
			get { return (Element)InnerList[index]; }
		}
	}
}
