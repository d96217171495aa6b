namespace SnmpSource
{
	/// <summary>
	/// The gets a datatype.
	/// </summary>
	internal class GetDataType
	{
        /// <summary>
        /// Intializes a new instance of the GetDataType class.
        /// </summary>
        public GetDataType()
        {
        }

    }
}
