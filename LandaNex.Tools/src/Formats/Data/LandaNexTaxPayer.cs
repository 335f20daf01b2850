/*
 * Taxpayer identity with value equality over Inn, Kpp and FullName, usable as a dictionary key or
 * set element as long as it is not modified.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class LandaNexTaxPayer : IEquatable<LandaNexTaxPayer>
    {
        /// <summary>
        /// Compares the strings through the static object.Equals, so two nulls match and the
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        public bool Equals(LandaNexTaxPayer taxPayer)
        {
            return taxPayer != null
                   && Equals(Inn, taxPayer.Inn)
                   && Equals(Kpp, taxPayer.Kpp)
                   && Equals(FullName, taxPayer.FullName);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || Equals(obj as LandaNexTaxPayer);
        }

        public override int GetHashCode()
        {
            var result = FullName == null ? 0 : FullName.GetHashCode();
            var innHashCode = Inn == null ? 0 : Inn.GetHashCode();
            var kppHashCode = Kpp == null ? 0 : Kpp.GetHashCode();

            // Folds the FullName, Inn and Kpp hashes together with factor 29, with nulls counting
            // as 0; if all three are null the result is 0.
            result = 29 * ((29 * ((29 * result) + innHashCode)) + kppHashCode);
            return result;
        }

        public string FullName { get; set; }

        public string Inn { get; set; }

        public string Kpp { get; set; }
    }
}
