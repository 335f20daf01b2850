/*
 * Holds the outcome of a registration, a positive flag and optional error messages, with value
 * equality over both.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration
{
    public class RegistrationResponse : IEquatable<RegistrationResponse>
    {
        public bool Equals(RegistrationResponse registrationResponse)
        {
            if (registrationResponse == null)
            {
                return false;
            }
            return EnumerableEqualityComparer.AreEqual(errorMessagesField, registrationResponse.errorMessagesField)
                   && Equals(positiveField, registrationResponse.positiveField);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(obj as RegistrationResponse);
        }

        public override int GetHashCode()
        {
            // The hash is the message count plus 29 times the flag's hash, where true gives 1 and
            // false gives 0. Two messages with a positive result give 2 + 29 = 31, and a null
            // array counts as 0.
            return (errorMessagesField != null ? errorMessagesField.Length : 0) + 29 * positiveField.GetHashCode();
        }

        /// <summary>
        /// Has no initializer, so ErrorMessages is null until it is set or read from XML.
        /// </summary>
        private string[] errorMessagesField;
        private bool positiveField;

        public string[] ErrorMessages
        {
            get { return errorMessagesField; }
            set { errorMessagesField = value; }
        }

        public bool Positive
        {
            get { return positiveField; }
            set { positiveField = value; }
        }
    }
}
