/*
 * Log holding an array of PackageTransfer entries, set by the constructor. Its property also has a
 * public setter, so the whole array can be replaced after construction.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageTransfer;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageTransfersLog
{
    public class PackageTransfersLog
    {
        /// <summary>
        /// PackageTransfer.PackageTransfer names the class inside the namespace of the same name.
        /// </summary>
        public PackageTransfersLog(PackageTransfer.PackageTransfer[] packageTransfers)
        {
            this.packageTransfers = packageTransfers;
        }

        private PackageTransfersLog() {}

        #region Свойства

        public PackageTransfer.PackageTransfer[] PackageTransfers
        {
            get { return packageTransfers; }
            set { packageTransfers = value; }
        }

        #endregion

        #region Поля

        private PackageTransfer.PackageTransfer[] packageTransfers;

        #endregion
    }
}
