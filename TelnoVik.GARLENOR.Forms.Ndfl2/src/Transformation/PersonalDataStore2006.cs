/*
 * Keeps one PersonalData2006 per PersonalKey2006, all sharing one XmlDocument. The indexer creates
 * the entry on first access, so repeated lookups with equal keys reach the same object.
 * Enumeration yields the values in Hashtable order.
 */
using System.Collections;
using System.Xml;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
    internal class PersonalDataStore2006 : IEnumerable
    {
        public PersonalDataStore2006()
        {
            personalDataStoreDoc = new XmlDocument();
            hashtable = new Hashtable();
        }

        public PersonalData2006 this[PersonalKey2006 personalKey]
        {
            get
            {
                // Equal keys, such as the same person and OKATO, find the entry made earlier.
                if (hashtable[personalKey] == null)
                    hashtable.Add(personalKey, new PersonalData2006(personalDataStoreDoc));
                return (PersonalData2006)hashtable[personalKey];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return hashtable.Values.GetEnumerator();
        }

        #region Private variables

        private readonly XmlDocument personalDataStoreDoc;
        private readonly Hashtable hashtable;

        #endregion
    }
}
