using System;
using System.Runtime.Serialization;

namespace Kontur.FormsClassification.Exceptions
{
	[Serializable]
	public class UnknownGFVException : Exception
	{
		/// <summary>
		/// Message embeds the numeric code so callers can report which form failed.
		/// </summary>
		public UnknownGFVException(int gfv) : base(string.Format("Can't define form by gfv '{0}'", gfv)) { }

		public UnknownGFVException(string gfvString) : base("Can't define form by gfv '" + gfvString + "'") { }

		/// <summary>
		/// Required so the runtime can rebuild this exception when deserializing it.
		/// </summary>
		protected UnknownGFVException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
