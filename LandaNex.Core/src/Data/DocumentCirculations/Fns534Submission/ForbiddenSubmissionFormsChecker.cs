using System;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission
{
    /// <summary>
    /// Класс отвечает за проверку документа ТКС для последующего оповещения о том, что данный документ запрещен к импорту вследствии того, что он был заменен другим в обновленной версии ТКС
    /// </summary>
    public class ForbiddenSubmissionFormsChecker : IForbiddenSubmissionFormsChecker
    {
        /// <summary>
        /// Comparison is exact and case-sensitive; a null knd simply passes.
        /// </summary>
        public void Check(string knd)
        {
            if (forbiddenKnds.Contains(knd))
            {
                throw new Fns534SubmissionFormIsForbiddenException("Добавление формы с КНД \"" + knd + "\" запрещено.");
            }
        }

        /// <summary>
        /// Forms replaced in an updated format version; adding any of these is refused with
        /// Fns534SubmissionFormIsForbiddenException.
        /// </summary>
        private readonly string[] forbiddenKnds = new[]
                                                  {
                                                      "1184002", "1160200",
                                                      "1125045", "1110310", "1155127", "1155218", "1184013", "1125308", "1125310",
                                                      "1125311", "1125312", "1125314", "1110312", "1125343", "1125345", "1150107",
                                                      "1150106", "1150110", "1150109", "1110305", "1125336", "1125337", "1125338",
                                                      "1151155", "1184049", "1184051"
                                                  };
    }

    /// <summary>
    /// Класс-исключение для документов, которые были заменены в новой версии ТКС
    /// </summary>
    public class Fns534SubmissionFormIsForbiddenException : Exception
    {
        public Fns534SubmissionFormIsForbiddenException(string message) : base(message)
        {
        }
    }
}
