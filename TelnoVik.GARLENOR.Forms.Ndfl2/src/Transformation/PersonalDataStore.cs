/*
 * Keeps one PersonalData2005 per person key, all built on a single shared XmlDocument. The indexer
 * creates an entry on first access, and the key's Equals and GetHashCode decide which certificates
 * share it. Enumeration yields the stored data objects in Hashtable order.
 */
using System.Collections;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
    internal class PersonalDataStore : IEnumerable
    {
        public PersonalDataStore()
        {
            personalDataStoreDoc = new System.Xml.XmlDocument();
            hashtable = new Hashtable();
        }

        public PersonalData2005 this[PersonalKey personalKey]
        {
            get
            {
                // The Hashtable indexer yields null for a missing key, which triggers creation.
                if (hashtable[personalKey] == null)
                    hashtable.Add(personalKey, new PersonalData2005(personalDataStoreDoc));
                return (PersonalData2005)hashtable[personalKey];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return hashtable.Values.GetEnumerator();
        }

        #region Private variables

        private readonly System.Xml.XmlDocument personalDataStoreDoc;
        private readonly Hashtable hashtable;

        #endregion
    }
}
