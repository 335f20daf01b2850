// Stand-in for RoboContainer's RoboContainer.Core.ContainerException: a failed resolution, the cause as inner exception.
using System;

namespace RoboContainer.Core
{
    [Serializable]
    public class ContainerException : Exception
    {
        public ContainerException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
