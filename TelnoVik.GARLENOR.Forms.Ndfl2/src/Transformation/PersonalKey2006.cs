/*
 * Extends the person key with the OKATO value of the income source. As a result, the same person
 * under two different OKATO values gets separate stored entries.
 */
using System;
using TelnoVik.GARLENOR.DOM;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
    internal class PersonalKey2006 : PersonalKey
    {
        public PersonalKey2006(DataTreeNode получДох, DataTreeNode истДох)
            : base(получДох)
        {
            // Any descendant ОКАТО counts, and the first one found is used; an empty string is
            // used when there is none.
            окато = истДох.GetSingleNode(".//ОКАТО") != null ? истДох.GetSingleNode(".//ОКАТО").Value : String.Empty;
        }

        public override bool Equals(object obj)
        {
            var personalKey = obj as PersonalKey2006;
            if (personalKey == null)
                return false;
            // Only another PersonalKey2006 can be equal, and all five fields must match.
            return name == personalKey.name && surname == personalKey.surname && patronymic == personalKey.patronymic && dateOfBirth == personalKey.dateOfBirth && окато == personalKey.окато;
        }

        public override int GetHashCode()
        {
            return (name + surname + patronymic + dateOfBirth + окато).GetHashCode();
        }

        private readonly string окато;
    }
}
