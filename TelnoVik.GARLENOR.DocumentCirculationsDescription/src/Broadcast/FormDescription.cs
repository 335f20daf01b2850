/*
 * Record of a form: a region, a file name, five integer values st_1 to st_5, a period name with
 * begin and end given as strings, an integer available value and a flag for using a default
 * period. The public constructor sets every value at once, and nothing outside the class can
 * change them afterwards, since the properties only have getters. The private parameterless
 * constructor leaves every field at its default (null, 0, false). It allows creation through
 * non-public constructor access, as ObjectXmlSerializer_WalkOverFields.Deserialize performs,
 * before the fields are set one by one.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Broadcast
{
    public class FormDescription
    {
        public FormDescription(string region, string fileName, int st_1, int st_2, int st_3, int st_4, int st_5, string periodName, string periodBegin, string periodEnd, int available, bool useDefaultPeriod)
        {
            this.region = region;
            this.fileName = fileName;
            this.st_1 = st_1;
            this.st_2 = st_2;
            this.st_3 = st_3;
            this.st_4 = st_4;
            this.st_5 = st_5;
            this.periodName = periodName;
            // Period bounds are kept as strings, so no date format and no order between begin and
            // end is checked here.
            this.periodBegin = periodBegin;
            this.periodEnd = periodEnd;
            this.available = available;
            this.useDefaultPeriod = useDefaultPeriod;
        }

        private FormDescription() {}

        #region Свойства

        public string Region
        {
            get { return region; }
        }

        public string FileName
        {
            get { return fileName; }
        }

        public int St_1
        {
            get { return st_1; }
        }

        public int St_2
        {
            get { return st_2; }
        }

        public int St_3
        {
            get { return st_3; }
        }

        public int St_4
        {
            get { return st_4; }
        }

        public int St_5
        {
            get { return st_5; }
        }

        public string PeriodName
        {
            get { return periodName; }
        }

        public string PeriodBegin
        {
            get { return periodBegin; }
        }

        public string PeriodEnd
        {
            get { return periodEnd; }
        }

        public int Available
        {
            get { return available; }
        }

        public bool UseDefaultPeriod
        {
            get { return useDefaultPeriod; }
        }

        #endregion

        #region Поля

        private string region;
        private string fileName;
        private int st_1;
        private int st_2;
        private int st_3;
        private int st_4;
        private int st_5;
        private string periodName;
        private string periodBegin;
        private string periodEnd;
        private int available;
        private bool useDefaultPeriod;

        #endregion
    }
}
