/*
 * Derives facts about a Form from its Properties and ids: boolean flags, region and
 * organization-type filters, validity periods, document version and category tests. Category tests
 * use GroupId, FormatId, or the group-and-format part of the id without its variant digits. Many
 * tests read properties through the FormExtensions helpers, where a missing or unparsable value
 * becomes false, null or an empty array. GetFormsApiScenario and GetDocflowType return a non-empty
 * stored property first. Only when onlyFromResources is false do they fall back to category tests
 * run in a fixed order, where the first match decides.
 */
using System;
using System.Globalization;
using System.Linq;
using Kontur.FormsClassification.FormatsProperties;

namespace Kontur.FormsClassification.Tools
{
    public static class FormatExtensions
    {
        public static bool IsAttachmentWithTwoTitles(this Form form)
        {
            // A missing value, or one other than true/false/1/0, counts as false.
            return form.GetBoolAttribute("isAttachmentWithTwoTitles") ?? false;
        }

        /// <summary>
        /// Поддерживает ли формат исправление титула, привязанного к ТМ.
        /// </summary>
        public static bool HlPatchTitleReqsSupported(this Form form)
        {
            // patchingScenarios is split on spaces, commas, semicolons or pipes, so
            // "signer;titleReqs" lists both. A listed scenario still needs a non-empty patchInfo.
            var patchingScenarios = form.GetArrayAttribute("patchingScenarios");
            return patchingScenarios.Contains("titleReqs") && form.HlPatchSupported();
        }

        /// <summary>
        /// Поддерживает ли формат исправление информации о подписанте (опционально).
        /// </summary>
        public static bool HlPatchSignerSupported(this Form form)
        {
            // Same rule as the title check, but for the "signer" token; the token must match
            // exactly and case-sensitively.
            var patchingScenarios = form.GetArrayAttribute("patchingScenarios");
            return patchingScenarios.Contains("signer") && form.HlPatchSupported();
        }

        /// <summary>
        /// Поддерживает ли формат вообще исправления вообще.
        /// </summary>
        public static bool HlPatchSupported(this Form form)
        {
            // Any non-empty token in patchInfo enables patching; a value made only of separators
            // such as " , " counts as absent.
            var patchInfo = form.GetArrayAttribute("patchInfo");
            return patchInfo.Any();
        }

        public static int? AttachmentFor(this Form form)
        {
            // Null when attachmentFor is absent or not a decimal integer.
            return form.GetIntAttribute("attachmentFor");
        }

        public static bool FormsApiPatchSupported(this Form form)
        {
            return form.GetBoolAttribute("patchingFormsApi") ?? false;
        }

        public static DateTime GetFormPeriodBegin(this Form form)
        {
            // A non-empty formats:openDate wins over periodbegin; only the exact dd.MM.yyyy shape
            // parses.
            var periodStr = !string.IsNullOrEmpty(form.Properties["formats:openDate"])
                ? form.Properties["formats:openDate"]
                : form.Properties["periodbegin"];
            // MinValue serves as an open start when neither property parses.
            var dateTime = DateTime.MinValue;
            if (DateTime.TryParseExact(periodStr, "dd.MM.yyyy",
                DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out DateTime date))
                dateTime = date;
            return dateTime;
        }
        public static DateTime GetFormPeriodEnd(this Form form)
        {
            // Same precedence as the period start: a non-empty formats:closeDate wins over
            // periodend.
            var periodStr = !string.IsNullOrEmpty(form.Properties["formats:closeDate"])
                ? form.Properties["formats:closeDate"]
                : form.Properties["periodend"];
            // MaxValue serves as an open end, so a form with no parsable dates spans from MinValue
            // to MaxValue.
            var dateTime = DateTime.MaxValue;
            if (DateTime.TryParseExact(periodStr, "dd.MM.yyyy",
                DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out DateTime date))
                dateTime = date;
            return dateTime;
        }
        public static bool IsStoredInDataTree(this Form form)
        {
            return form.GetBoolAttribute("formats:isStoredInDataTree") ?? false;
        }

        public static bool IsCheckedByDom(this Form form)
        {
            return form.GetBoolAttribute("formats:isCheckedByDom") ?? false;
        }

        public static int[] GetRegions(this Form form)
        {
            // Codes are split on commas or semicolons and parsed with int.Parse, so a non-numeric
            // entry throws FormatException rather than being skipped.
            return !string.IsNullOrEmpty(form.Properties["formats:regions"])
                 ? form.Properties["formats:regions"].Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(int.Parse)
                    .ToArray()
                 : new int[0];
        }

        public static int[] GetDisabledRegions(this Form form)
        {
            // Parsed the same way as formats:regions, with the same exception on non-numeric
            // entries.
            return !string.IsNullOrEmpty(form.Properties["formats:disabledRegions"])
                ? form.Properties["formats:disabledRegions"].Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                   .Select(int.Parse)
                   .ToArray()
                : new int[0];
        }

        /// <summary>
        /// A non-empty enabled list is an allow-list checked first, and the disabled list is then a
        /// deny-list. With regions "77,50" and disabledRegions "50", region 78 and region 50 are
        /// disabled but 77 is not. With neither list, no region is disabled.
        /// </summary>
        public static bool DisabledInRegion(this Form form, int regionCode)
        {
            var enabledRegions = form.GetRegions();
            if (enabledRegions.Length != 0 && !enabledRegions.Contains(regionCode))
                return true;

            var disabledRegions = form.GetDisabledRegions();
            return disabledRegions.Contains(regionCode);
        }

        public static bool DisabledInRegion(this Form form, string regionCode)
        {
            // A region code that is not an integer is reported as not disabled.
            return int.TryParse(regionCode, out var code) && form.DisabledInRegion(code);
        }

        public static OrgTypes GetOrgTypes(this Form form)
        {
            // A missing or empty formats:orgTypes defaults to "1111", which sets all four bits.
            var orgTypes = !string.IsNullOrEmpty(form.Properties["formats:orgTypes"])
                ? form.Properties["formats:orgTypes"]
                : "1111";
            return OrgTypesUtils.ConvertBitStringToOrgTypes(orgTypes);
        }

        public static bool AvailableFor(this Form form, OrgTypes orgTypes)
        {
            // Every requested flag must be present: a form with "1100" is available for the rus
            // flag alone or for rus plus priv, but not for rus plus frg. OrgTypes.None always
            // passes.
            return (orgTypes & form.GetOrgTypes()) == orgTypes;
        }

        [Obsolete("Использовать AvailableFor(OrgTypes orgTypes)")]
        public static bool AvailableFor(this Form form, int orgType)
        {
            // Codes 1 to 4 map to single flags; any other code becomes None, which the flag test
            // above accepts.
            return form.AvailableFor(OrgTypesUtils.Covert1234ToOrgTypes(orgType));
        }

        public static bool AvailableAtLessForOneOf(this Form form, OrgTypes orgTypes)
        {
            // One shared flag is enough; None never matches.
            return (orgTypes & form.GetOrgTypes()) != 0;
        }

        public static string[] GetCandyFormThemes(this Form form)
        {
            // Split on commas only, without trimming, so "a, b" yields "a" and " b".
            return form.Properties["cf:editorThemes"]?.Split(',')
                   ?? new string[0];
        }

        public static bool IsTechDoc(this Form form)
        {
            return form.GroupId == 25;
        }

        /// <summary>
        /// Вычислить значение параметра <code>fa:scenario</code>
        /// </summary>
        /// <param name="form">Форма</param>
        /// <param name="onlyFromResources">
        /// Возможность вычисления только по данным свойств в ресурсах классификации.
        /// Если значение параметра имеет значение <code>false</code> — будут использованы вычислительные эвристики.
        /// </param>
        public static string GetFormsApiScenario(this Form form, bool onlyFromResources = true)
        {
            // A non-empty stored fa:scenario always wins, even when heuristics are allowed.
            if (form.Properties.TryGetValue("fa:scenario", out var fromResources) &&
                !string.IsNullOrEmpty(fromResources))
                return fromResources;

            if (onlyFromResources)
                return null;

            // The heuristics run in this order, so an outgoing letter gets "fns/letter" before any
            // group test is tried.
            if (form.IsOutgoingLetter())
                return "fns/letter";

            if (form.IsFNSForm() || form.IsIonForm())
            {
                if (form.IsNdsReport())
                    return "fns/nds";

                // Passport doesn't support law conformity checking
                if (form.VariantId == 116)
                    return null;

                return "fns";
            }

            if (form.IsFssForm())
                return "fss";

            if (form.IsStatForm())
                return "stat";

            return null;
        }

        #region Тип формы (по группе)

        public static bool IsIonForm(this Form form)
        {
            return form.GroupId == 6 && form.FormatId == 2;
        }

        public static bool IsFNSForm(this Form form)
        {
            int groupId = form.GroupId;
            return groupId == 1 || groupId == 2;
        }

        public static bool IsNds2015Attachment(this Form form)
        {
            return form.GetBoolAttribute("nds2015Attachment") ?? false;
        }

        public static bool IsMvdForm(this Form form)
        {
            return form.GroupId == 22;
        }

        public static bool IsCznForm(this Form form)
        {
            return form.GroupId == 23;
        }

        public static bool IsNdsDeclaration(this Form form)
        {
            return form.GetBoolAttribute("isNdsDeclaration") ?? false;
        }

        public static bool IsNdsReport(this Form form)
        {
            return form.IsNdsDeclaration() || form.IsNds2015Attachment();
        }

        public static bool IsFssForm(this Form form)
        {
            int groupId = form.GroupId;
            // The isFss flag lets a form outside group 19 also count here.
            return groupId == 19 || (form.GetBoolAttribute("isFss") ?? false);
        }

        public static bool IsStatForm(this Form form)
        {
            // One specific id counts here besides group 4.
            return form.GroupId == 4 || form.Id == 1200101;
        }

        public static bool IsSomeWarrant(this Form form)
        {
            return IsWarrant(form) || IsRepresentationWarrant(form);
        }

        public static bool IsWarrant(this Form form)
        {
            return form.GroupId == 15 && form.FormatId == 1;
        }

        public static bool IsRepresentationWarrant(this Form form)
        {
            return form.GroupId == 15 && form.FormatId == 2;
        }

        public static bool Is2Ndfl(this Form form)
        {
            // GetGF drops the two variant digits, so every variant of the group and format
            // matches.
            return IdHelperCore.GetGF(form.Id) == 105700;
        }

        public static bool IsFssBenefit(this Form form)
        {
            return form.IsFssForm() && form.FormatId == 2;
        }

        #endregion

        #region Тип формы (по свойствам, доступен формат документооборота)

        /// <summary>
        /// Вычислить значение параметра &lt;see cref="Form.Properties"/&gt; <code>dcType</code>
        /// </summary>
        /// <param name="form">Форма</param>
        /// <param name="onlyFromResources">
        /// Возможность вычисления только по данным свойств в ресурсах классификации.
        /// Если значение параметра имеет значение <code>false</code> — будут использованы вычислительные эвристики.
        /// </param>
        public static string GetDocflowType(this Form form, bool onlyFromResources = true)
        {
            // Same precedence as GetFormsApiScenario: a stored non-empty dcType is returned before
            // any test.
            if (form.Properties.TryGetValue("dcType", out var fromResources) &&
                !string.IsNullOrEmpty(fromResources))
                return fromResources;

            if (onlyFromResources)
                return null;

            // The tests below run in order and the first match decides. A group 1 form whose
            // ТипИнф is "ПРЕДСТАВЛЕНИЯ" fails this test and falls through to "fns534-submission".
            if (IsFns534Form(form))
                return "fns534-report";

            if (form.IsIonForm())
                return "fns534-ion";

            if (IsRepresentation(form))
                return "fns534-submission";

            if (IsDemand(form))
                return "fns534-demand";

            #region Формы ЭСНДСТСНП

            if (IsApplication(form))
                return "fns534-application";

            #endregion

            // The stat test comes before the pfr and fss tests, so an id matching both returns
            // "stat-report".
            if (IsStatForm(form))
                return "stat-report";

            if (IsPfrForm(form))
                return "pfr-report";

            if (IsFssForm(form))
                return "fss-report";

            if (form.IsOutgoingLetter())
                return "fns534-letter";

            if (form.IsIncomingLetter())
                return "fns534-cu-letter";

            if (form.IsZped())
                return "pfr-ancillary";

            if (form.IsSfrForm())
                return "sfr-report";

            return null;
        }

        /// <summary>
        /// Определяет — является ли форма ФНС? — исключая формы ЭСНДСТСНП,
        /// но включая все представления и формы для системы 2.0 (РКП).
        /// </summary>
        /// <param name="form">Форма</param>
        public static bool IsFns534Form(this Form form)
        {
            var groupId = form.GroupId;
            // Group 2 is included whatever its ТипИнф. In group 1, representation and application
            // types are left out, and GetDocflowType maps them separately.
            return (groupId == 1 && !form.IsRepresentation() && !form.IsApplication()) || groupId == 2;
        }

        public static bool IsRepresentation(this Form form)
        {
            var infItemType = form.Properties["ТипИнф"];
            return !string.IsNullOrEmpty(infItemType) && infItemType == "ПРЕДСТАВЛЕНИЯ";
        }

        public static bool IsApplication(this Form form)
        {
            // Compared exactly and case-sensitively with the stored ТипИнф value.
            return form.Properties["ТипИнф"] == "ЭСНДСТСНП";
        }

        public static bool IsDemand(this Form form)
        {
            return form.Properties["ТипИнф"] == "ТРЕБОВАНИЯ";
        }

        public static bool IsPfrForm(this Form form)
        {
            return form.GroupId == 11;
        }

        public static bool IsSfrForm(this Form form)
        {
            return form.GroupId == 30;
        }

        #endregion

        /// <summary>
        /// Получить префикс формы.
        /// </summary>
        public static string GetFormPrefix(this Form form)
        {
            return form.Properties["formPrefix"];
        }

        /// <summary>
        /// Возвращает регионы, в которые распространяется форма.
        /// </summary>
        public static int[] GetFormRegions(this Form form, IClassification classification)
        {
            // Each id in possibility:regionalForms is looked up through classification.GetFormat,
            // and the regions of those forms are merged without duplicates. A missing property
            // yields an empty array.
            return form.Properties["possibility:regionalForms"]
                ?.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                ?.Select(int.Parse)
                ?.SelectMany(gfv => classification.GetFormat(gfv).GetRegions())
                ?.Distinct()
                ?.ToArray()
                   ?? new int[0];
        }

        /// <summary>
        /// Возвращает документы относятся к письмам (исходящие и входящие).
        /// </summary>
        public static bool IsLetter(this Form form)
        {
            return IsOutgoingLetter(form) || IsIncomingLetter(form);
        }

        public static bool IsOutgoingLetter(this Form form)
        {
            // Не стоит завязываться на конкретный формат, можно в будущем добавить новые письма
            return IdHelperCore.GetGF(form.Id) == 2502000;
        }

        public static bool IsIncomingLetter(this Form form)
        {
            // Like the other letter test, this compares the group-and-format part only, so all
            // variants match.
            return IdHelperCore.GetGF(form.Id) == 2501900;
        }

        public static bool IsZped(this Form form)
        {
            // Не стоит завязываться на конкретный формат, можно в будущем добавить новые ЗПЭД
            return IdHelperCore.GetGF(form.Id) == 2503500;
        }

        /// <summary>
        /// Является ли форма формой СЗВ-ТД
        /// </summary>
        public static bool IsSzvtd(this Form form)
        {
            // Needs both group 11 (IsPfrForm) and format 38.
            return form.IsPfrForm() && form.FormatId == 38;
        }

        /// <summary>
        /// Получить версию формата документа.
        /// </summary>
        /// <param name="form">Форма</param>
        public static string GetFormVersion(this Form form)
        {
            // The key read depends on the category, and FSS is checked first, so a form that is
            // both FSS and FNS reads the FSS keys. F4FORM_version falls back to specVersion only
            // when it is null.
            if (form.IsFssForm())
                return form.Properties["F4FORM_version"] ?? form.Properties["specVersion"];
            if (form.IsFNSForm())
                return form.Properties["ВерсФорм"];
            if (form.IsStatForm())
                return form.Properties["version"];
            return null;
        }

        public static string GetKnd(this Form form)
        {
            // КНД takes precedence over Индекс whenever the key exists, even with an empty value.
            if (form.Properties.TryGetValue("КНД", out var knd))
                return knd;

            if (form.Properties.TryGetValue("Индекс", out var index))
                return index;

            return null;
        }

        internal static PeriodModifiersEnum GetPeriodModifiers(this Form form)
        {
            // A missing period-modifiers value defaults to "0"; any parse failure yields
            // default(PeriodModifiersEnum).
            var periods = form.Properties["period-modifiers"] ?? "0";
            return EnumParser.TryParseEnum<PeriodModifiersEnum>(periods, out var periodModifiers, 2)
                ? periodModifiers
                : default(PeriodModifiersEnum);
        }

        internal static PeriodsEnum GetPeriods(this Form form)
        {
            var periods = form.Properties["periods"];
            if (EnumParser.TryParseEnum<PeriodsEnum>(periods, out var periodsEnum, 2))
                return periodsEnum;
            
            // An absent or unparsable periods value yields NullPeriod instead of throwing.
            return PeriodsEnum.NullPeriod;
        }

        internal static bool IsCumulative(this Form form)
        {
            // Tests the Cumulative bit of the parsed modifiers, so other bits set alongside it do
            // not matter.
            return (form.GetPeriodModifiers() & PeriodModifiersEnum.Cumulative) != 0;
        }
    }
}
