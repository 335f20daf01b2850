/*
 * Numbers form packs with fixed, non-contiguous ids from 101 to 109.
 */
namespace Kontur.FormsClassification.Packs
{
    public enum FormPackId
    {
        СпециальныйНалоговыйРежим = 101
        , ИндивидуальныйПредприниматель = 102
        , ОбщийНалоговыйРежим = 103
        , БухгалтерскаяОтчетность = 106
        , ДополнительныеФормы = 107
        , ИндивидуальныйПредпринимательРаботодатель = 109
    }
}
