/*
 * Holds an array of registration cards, set once through the constructor and exposed read-only
 * through Items.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.ClientsRegistration
{
    [Deserializable]
    public class KERegistrationCardsSet
    {
        /// <summary>
        /// Outside code cannot call this, so it must supply the array through the public
        /// constructor.
        /// </summary>
        private KERegistrationCardsSet()
        {
        }

        public KERegistrationCardsSet(KERegistrationCard[] keRegistrationCards)
        {
            // The array is kept as given, not copied, so Items returns the caller's own array, and
            // a null argument stays null.
            items = keRegistrationCards;
        }

        public KERegistrationCard[] Items
        {
            get { return items; }
        }

        private KERegistrationCard[] items;
    }
}
