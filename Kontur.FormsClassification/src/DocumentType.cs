/*
 * Document categories with explicit values; zero is UnknownDocument, which is also the default
 * value of an unset field.
 */
namespace Kontur.FormsClassification
{
    public enum DocumentType
    {
        UnknownDocument = 0,
        FnsDocument = 1,
        StatDocument = 2,
        IonDocument = 3,
        PfrDocument = 4,
        FssDocument = 5,
        SfrDocument = 6
    }
}
