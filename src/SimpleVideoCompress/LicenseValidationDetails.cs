using System;
using System.Security.Cryptography;
using System.Web;
using System.Xml.Serialization;



namespace SimpleVideoCompress
{
	/// <summary>
	/// Every count defaults to -1, so a caller can tell a value that was never set from a real
	/// zero.
	/// </summary>
	public class LicenseValidationDetails
	{
        /// <summary>
        /// Is this application registered with a valid license
        /// </summary>
        public bool Registered = false;
        /// <summary>
        /// Remaining days left to evaluate.
        /// </summary>
        public Int32 RemainingDays = -1;
        /// <summary>
        /// Current Eval days used
        /// </summary>
        public Int32 CurrentDays = -1;
        /// <summary>
        /// Total Max eval days
        /// </summary>
        public Int32 MaxDays = -1;
    } 
}
