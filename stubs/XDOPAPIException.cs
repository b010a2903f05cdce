// Stand-in for the device library's API exception, which is outside this project.
using System;

namespace XDOP
{
    /// <summary>An error of the device API, identified by its error code.</summary>
    public class XDOPAPIException : Exception
    {
        public XDOPAPIException(int errorCode)
            : base("XDOP API error " + errorCode)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}
