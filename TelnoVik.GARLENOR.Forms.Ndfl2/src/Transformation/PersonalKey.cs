/*
 * Identifies a person by surname, name, patronymic and date of birth, read from a data node. The
 * key serves as a Hashtable key, so equal field values make certificates of one person share one
 * stored entry.
 */
using TelnoVik.GARLENOR.DOM;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
    internal class PersonalKey
    {
        public PersonalKey(DataTreeNode personalNode)
        {
            surname = personalNode.GetSingleNode("ФИО/Фамилия").Value;
            name = personalNode.GetSingleNode("ФИО/Имя").Value;
            // A missing patronymic becomes an empty string, so it still matches a key built from a
            // node with an empty patronymic.
            patronymic = personalNode.GetSingleNode("ФИО/Отчество") == null ? "" : personalNode.GetSingleNode("ФИО/Отчество").Value;
            dateOfBirth = personalNode.GetSingleNode("ДатаРожд").Value;
        }

        public override bool Equals(object obj)
        {
            var personalKey = obj as PersonalKey;
            if (personalKey == null)
                return false;
            return name == personalKey.name && surname == personalKey.surname && patronymic == personalKey.patronymic && dateOfBirth == personalKey.dateOfBirth;
        }

        public override int GetHashCode()
        {
            // Concatenation gives equal keys equal hashes. Different splits such as "Ан"+"на" and
            // "Анн"+"а" may collide, but Equals still tells them apart.
            return (name + surname + patronymic + dateOfBirth).GetHashCode();
        }

        protected readonly string name;
        protected readonly string surname;
        protected readonly string patronymic;
        protected readonly string dateOfBirth;
    }
}
