/*
 * Maps an inspection subject into a descriptor whose inspection code is the subject's SubjectId
 * and whose Id is the numeric id as a string. Only Create builds it.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal class InspectionDescriptor : IInspectionDescriptor
	{
		private InspectionDescriptor([NotNull] Inspection source)
		{
			InspectionCode = source.SubjectId;
			Id = source.Id.ToNumericString();
		}

		[NotNull]
		public string InspectionCode { get; private set; }

		[NotNull]
		public string Id { get; private set; }

		public static IInspectionDescriptor Create([CanBeNull] Inspection source)
		{
			return DescriptorsFactory.CreateSafely(source, s => new InspectionDescriptor(s));
		}
	}
}
