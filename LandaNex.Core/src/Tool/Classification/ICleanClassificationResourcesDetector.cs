/*
 * Reports whether resources need cleaning and records that the cleaning succeeded.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public interface ICleanClassificationResourcesDetector
    {
        bool NeedCleaning();
        void SaveCleanedSuccessfuly();
    }
}
