/*
 * Letter folders with explicit values 0 to 3 and display descriptions; the explicit numbers stay
 * stable if the members are reordered.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public enum LetterDCStatus
    {
        [EnumDescription("Входящие")]
        Incoming = 0,
        [EnumDescription("Неотправленные")]
        NotSended = 1,
        [EnumDescription("Отправленные")]
        Sended = 2,
        [EnumDescription("Рассылка")]
        NewsLetter = 3,
    }
}
