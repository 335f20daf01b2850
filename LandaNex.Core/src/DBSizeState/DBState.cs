/*
 * Pairs a database edition with its size state; ToString renders them as edition@size for log
 * output.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.DBSizeState
{
    public struct DBState
    {
        public DBState(DBEdition edition, DBSizeState size)
        {
            Edition = edition;
            Size = size;
        }

        public DBEdition Edition { get; }
        public DBSizeState Size { get; }

        public override string ToString()
        {
            return string.Format("{0}@{1}", Edition, Size);
        }
    }
}
