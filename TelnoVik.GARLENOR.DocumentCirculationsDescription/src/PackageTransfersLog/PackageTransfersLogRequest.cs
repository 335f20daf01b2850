/*
 * Request for package transfers carrying one DateTime, NotLessThanDateTime. The private
 * constructor leaves it at DateTime.MinValue.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageTransfersLog
{
    public class PackageTransfersLogRequest
    {
		public PackageTransfersLogRequest(DateTime notLessThanDateTime)
		{
			this.notLessThanDateTime = notLessThanDateTime;
		}
        #region Свойства

		public DateTime NotLessThanDateTime
        {
			get { return notLessThanDateTime; }
        }
        
        #endregion

		private PackageTransfersLogRequest()
		{
		}

        #region Поля

		private DateTime notLessThanDateTime;

        #endregion
	}
}
