/*
 * Immutable pair of DC type and transaction codes used in Otp10 archive names; there they are
 * 1-based table positions.
 */
namespace TelnoVik.GARLENOR.Channel.FilenameGeneration
{
	public class PackageCodes
	{
		public PackageCodes(int dcTypeCode, int transactionCode)
		{
			this.dcTypeCode = dcTypeCode;
			this.transactionCode = transactionCode;
		}

		public int TransactionCode
		{
			get { return transactionCode; }
		}

		public int DCTypeCode
		{
			get { return dcTypeCode; }
		}

		private readonly int dcTypeCode;
		private readonly int transactionCode;
	}
}
