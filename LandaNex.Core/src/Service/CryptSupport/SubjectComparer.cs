/*
 * Two subjects are equal when their types match and their ids match ignoring case; any null,
 * including both, gives false.
 */
using System;

using TelnoVik.GARLENOR.Channel;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class SubjectComparer
	{
		public bool AreEqual(Subject subject1, Subject subject2)
		{
			if (subject1 == null || subject2 == null) 
				return false;

			return subject1.Type == subject2.Type && StringComparer.OrdinalIgnoreCase.Equals(subject1.Id, subject2.Id);
		}
	}
}
