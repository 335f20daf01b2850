/*
 * Holds the Russian user-facing texts for printed-form failures, one group per failure kind. In
 * three groups the two parts are joined into message as partOne, a period and a space, then
 * partTwo, which already ends with its own period. CommonExceptionMessages keeps only the two
 * parts and has no combined message.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions
{
    public static class PrintedFormsExceptionMessages
    {
        public static class GfvIsNotSupportedExceptionMessages
        {
            public const string messagePartOne = "Невозможно подготовить печатную форму";
            public const string messagePartTwo = "Печатный шаблон для данной формы не реализован в системе.";
            /// <summary>
            /// Declared static readonly rather than const, so the joined text is built once when
            /// the class is initialized.
            /// </summary>
            public static readonly string message = $"{messagePartOne}. {messagePartTwo}";
        }

        public static class ResolveFailedExceptionMessages
        {
            public const string messagePartOne = "Невозможно подготовить печатную форму";
            public const string messagePartTwo = "Не смогли распознать форму отчета.";
            public static readonly string message = $"{messagePartOne}. {messagePartTwo}";
        }

        public static class NotFoundExceptionMessages
        {
            public const string messagePartOne = "Невозможно получить печатную форму";
            /// <summary>
            /// This is the same second part as CommonExceptionMessages.messagePartTwo. Changing one
            /// leaves the other as it was.
            /// </summary>
            public const string messagePartTwo = "Нажмите «Подготовить печатную форму» еще раз. Если ошибка повторится, обратитесь в техподдержку.";
            public static readonly string message = $"{messagePartOne}. {messagePartTwo}";
        }

        public static class CommonExceptionMessages
        {
            public const string messagePartOne = "При подготовке печатной формы произошла ошибка";
            public const string messagePartTwo = "Нажмите «Подготовить печатную форму» еще раз. Если ошибка повторится, обратитесь в техподдержку.";
        }
    }
}
