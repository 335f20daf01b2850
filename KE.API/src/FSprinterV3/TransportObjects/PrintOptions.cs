using System;

namespace KE.API.FSprinterV3.TransportObjects
{
    public class PrintOptions
    {
        public Priority Priority { get; set; }

        /// <summary>
        /// How long the printed form is kept on the drive; null: the service's default.
        /// </summary>
        public TimeSpan? ContentTtl { get; set; }

        public string TemplateId { get; set; }

        public bool NeedCountPages { get; set; }

        public bool PrintEmptyPages { get; set; }
    }
}
