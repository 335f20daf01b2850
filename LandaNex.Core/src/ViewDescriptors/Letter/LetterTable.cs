/*
 * Column handles common to every letter query. Any subclass SQL must select the aliases orgInn,
 * orgKpp, receivetime, topic, category and attachs so that LetterDCViewDescriptor can read them.
 */
using NHibernate;
using NHibernate.Loader.Custom;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Letter
{
	public abstract class LetterTable : DCTable
	{
		protected LetterTable()
		{
			OrgInn = CreateScalarReturn(NHibernateUtil.String, "orgInn");
			OrgKpp = CreateScalarReturn(NHibernateUtil.String, "orgKpp");
			ReceiveDateTime = CreateScalarReturn(NHibernateUtil.DateTime, "receivetime");
			Topic = CreateScalarReturn(NHibernateUtil.String, "topic");
			Category = CreateScalarReturn(NHibernateUtil.String, "category");
			// The attachment count uses UInt16, matching the ushort read in the descriptor.
			AttachsCount = CreateScalarReturn(NHibernateUtil.UInt16, "attachs");
		}

		public ScalarReturn ReceiveDateTime { get; private set; }
		public ScalarReturn Topic { get; private set; }
		public ScalarReturn Category { get; private set; }
		public ScalarReturn AttachsCount { get; private set; }
		public ScalarReturn OrgInn { get; private set; }
		public ScalarReturn OrgKpp { get; private set; }
	}
}
