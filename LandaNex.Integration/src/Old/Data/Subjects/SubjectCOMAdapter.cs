/*
 * Exposes an ISubject to scripts as a COM _Subject, reading its id and type from the wrapped
 * subject and turning the type into a user-facing label. Organizations report InnKppInnFl as their
 * id instead of SubjectId. Create returns null for a null subject and is the only way to build an
 * instance.
 */
using System;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Old.Data.Subjects
{
    /// <summary>
    /// Адаптер, оформляющий ISubject в COM-объект для передачи в скрипты
    /// </summary>
    [Guid("40B0DD84-36B2-4699-BDE3-B2B1CD54D68E")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class SubjectCOMAdapter : _Subject
    {
        #region ctors

        private SubjectCOMAdapter(ISubject subject)
        {
            this.subject = subject;
        }

        #endregion

        #region Implementation of _Subject

        public string SubjectId
        {
            get
            {
                // An exact type test: a subject whose class derives from Organization fails it and
                // reports SubjectId.
                if (subject.GetType() == typeof (Organization))
                    return ((Organization) subject).InnKppInnFl;
                return subject.SubjectId;
            }
        }

        public string SubjectType
        {
            get { return subject.SubjectType; }
        }

        public string UserType
        {
            get
            {
                // Organization and PFROrganization share one label; any other type, such as "X",
                // yields the unknown-type label with "X" in parentheses.
                switch (subject.SubjectType)
                {
                    case "Organization":
                        return "Организация";
                    case "Inspection":
                        return "Инспекция";
                    case "Provider":
                        return "Оператор связи";
                    case "PFR":
                        return "ПФР";
                    case "PFROrganization":
                        return "Организация";
                    default:
                        return "Неизвестный тип (" + SubjectType + ")";
                }
            }
        }

        #endregion

        #region Static wrapping function

        internal static SubjectCOMAdapter Create(ISubject subject)
        {
            if (subject == null)
                return null;
            return new SubjectCOMAdapter(subject);
        }

        #endregion

        private readonly ISubject subject;
    }
}
