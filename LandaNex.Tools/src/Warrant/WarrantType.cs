/*
 * Lists warrant kinds with Russian display descriptions; None is zero, so it is the default for
 * any unset value.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Warrant
{
    public enum WarrantType
    {
        [EnumDescription("Неизвестный тип доверенности")]
        None = 0,

        [EnumDescription("Сообщение о доверенности")]
        Warrant,

        [EnumDescription("Сообщение о представительстве")]
        Representation,
    }
}
