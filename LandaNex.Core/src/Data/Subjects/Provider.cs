/*
 * Subject whose SubjectType is "Provider" and whose identity is held entirely by the base Subject;
 * it adds a typed Equals and no state.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects
{
    /// <summary>
    /// Точка входа ЭДО
    /// </summary>
    public class Provider : Subject, IEquatable<Provider>
    {
        public Provider(string providerId)
            : base(providerId)
        {
        }

        [OnlyForNHibernate]
        private Provider()
            : base(string.Empty)
        {
        }


        #region Part of ISubject members

        public bool Equals(Provider provider)
        {
            if (provider is null)
                return false;
            // With no fields of its own, a non-null provider is equal exactly when base.Equals
            // says so.
            if (!base.Equals(provider))
                return false;
            return true;
        }

        public override string SubjectType => "Provider";

        #endregion
    }
}
