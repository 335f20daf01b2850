/*
 * Answers questions about reporting forms identified by integer gfv ids. It reads properties of
 * forms and formats from an IClassification and from four lookup tables built once in the
 * constructor. Many predicates fetch the form for the id and test its group id, format id or a
 * named property, and many first let an explicit boolean attribute override a built-in rule.
 * Lookups come in pairs: Find methods return null for an unknown id, while Get methods throw.
 * Attribute reads treat ids ending in "00" as format ids and read the format instead of a form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Kontur.FormsClassification.Exceptions;
using Kontur.FormsClassification.FormatsProperties;
using Kontur.FormsClassification.Tools;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification.Trash
{
    public class ClassificationTrash : IClassificationTrash
    {
        /// <summary>
        /// Fixed ids of the two warrant forms; IsWarrant and IsRepresentationWarrant compare the
        /// whole gfv to them, so no other variant counts.
        /// </summary>
        public const int WarrantGfv = 1500101;
        public const int RepresentationWarrantGfv = 1500201;

        private readonly IClassification classification;

        /// <summary>
        /// Filename and form-code maps in both directions, read by GetGFV, GetGfvFromFormCode,
        /// FindFileName, FindAllformsFormCode and GetGfvByFormFileName.
        /// </summary>
        private readonly TrashContainer trashContainer;

        public ClassificationTrash(IClassification classification, ILog log)
        {
            log.Info("ClassificationTrash.ctor.");

            this.classification = classification;

            // The tables are read once here; later lookups use them and do not go back to the
            // classification.
            trashContainer = AllformsFileNameReader.ReadFromFormProperties(this.classification);
        }

        public int GetGFV(string allformsFileName)
        {
            var dict = trashContainer.AllFormsFilenameToGfv;

            // Unknown names throw FormWithoutGfvException rather than return a default id.
            if (!dict.ContainsKey(allformsFileName))
                throw new FormWithoutGfvException("Не удалось определить форму по allformsFileName='" + allformsFileName +
                                                  "'");

            return dict[allformsFileName];
        }

        /// <summary>
        /// Возвращает ГФВ формы по formCode
        /// </summary>
        [Obsolete]
        public int GetGfvFromFormCode(string formCode)
        {
            var dict = trashContainer.FormCodeToGfv;

            if (!dict.ContainsKey(formCode))
                throw new FormWithoutGfvException("Не удалось определить форму по formCode='" + formCode + "'");

            return dict[formCode];
        }

        /// <summary>
        /// Returns null for an unknown gfv, unlike GetAllformsFormCode, which throws
        /// UnknownGFVException.
        /// </summary>
        public string GetFileName(int gfv)
        {
            return FindFileName(gfv);
        }

        public string GetAllformsFormCode(int gfv)
        {
            var res = FindAllformsFormCode(gfv);
            if (res == null) throw new UnknownGFVException(gfv);
            return res;
        }

        public string FindAllformsFormCode(int gfv)
        {
            var dict = trashContainer.GfvToFormCode;
            if (!dict.ContainsKey(gfv))
                return null;

            return dict[gfv];
        }

        public string FindFileName(int gfv)
        {
            var dict = trashContainer.GfvToAllFormsFilename;
            return !dict.ContainsKey(gfv) ? null : dict[gfv];
        }

        public Encoding GetEncoding(int gfv)
        {
            // Format 3 text forms always get code page 866, whatever their encoding property says.
            if (IsFormat3(gfv))
                return Encoding.GetEncoding(866);

            var form = GetForm(gfv);
            var encoding = form.Properties["encoding"];
            // A missing or empty property gives Encoding.UTF8, which writes a byte order mark;
            // only the literal "utf-8-without-bom", in any letter case, gives UTF-8 without one.
            if (string.IsNullOrEmpty(encoding))
                return Encoding.UTF8;
            if (string.Equals(encoding, "utf-8-without-bom", StringComparison.OrdinalIgnoreCase))
                return new UTF8Encoding(false);
            // Any other name goes to Encoding.GetEncoding; a name it doesn't know raises
            // ArgumentException and falls back to UTF-8 instead of failing.
            try
            {
                return Encoding.GetEncoding(encoding);
            }
            catch (ArgumentException)
            {
                return Encoding.UTF8;
            }
        }

        public Encoding GetEncodingForXmlPresentment(int gfv)
        {
            // The XML presentation of a format 3 form uses code page 1251 rather than the 866 of
            // its text file; other forms use their normal encoding.
            return IsFormat3(gfv) ? Encoding.GetEncoding(1251) : GetEncoding(gfv);
        }

        public bool IsFeedbackEnabled(int gfv)
        {
            var form = GetForm(gfv);
            var enabled = form.Properties["cf:feedbackEnabled"];
            // TryParse leaves res false when the value is null or not "true"/"false", so an absent
            // flag reads as disabled; the next three methods follow the same rule.
            bool.TryParse(enabled, out var res);
            return res;
        }

        public bool IsCandyTourAvailable(int gfv)
        {
            var form = GetForm(gfv);
            var enabled = form.Properties["cf:candyTourAvailable"];
            bool.TryParse(enabled, out var res);
            return res;
        }

        public bool IsEmbeddedLogEnabled(int gfv)
        {
            var form = GetForm(gfv);
            var enabled = form.Properties["cf:embeddedLogEnabled"];
            bool.TryParse(enabled, out var res);
            return res;
        }

        public bool IsSendFromCandy(int gfv)
        {
            var form = GetForm(gfv);
            var enabled = form.Properties["cf:sendFromCandy"];
            bool.TryParse(enabled, out bool res);
            return res;
        }

        public bool IsFSForm(int gfv)
        {
            // An explicit isHlForm attribute decides alone, even when false. Only without it do
            // the group and format checks below apply, and the first one that is true ends the
            // search.
            bool? isFsForm = TryGetFormBoolAttribute(gfv, "isHlForm");
            if (isFsForm != null)
                return isFsForm.Value;

            if (IsStatForm(gfv)) return true;
            if (IsCbrfForm(gfv)) return true;
            if (IsMvdForm(gfv)) return true;
            if (IsCznForm(gfv)) return true;
            if (IsFstForm(gfv)) return true;
            if (IsIonForm(gfv)) return true;
            if (IsAlcForm(gfv)) return true;
            if (Is0409192(gfv)) return true;
            if (IsFormat4(gfv)) return true;
            if (IsFormat5(gfv)) return true;
            if (IsFormat9(gfv)) return true;
            if (IsCustomsForm(gfv)) return true;
            if (IsFormat3InFS(gfv)) return true;

            if (IsPfrForm(gfv)) return true;

            return false;
        }

        /// <summary>
        /// Это форма ЦБ РФ?
        /// </summary>
        public bool IsCbrfForm(int gfv)
        {
            var form = GetForm(gfv);
            return form.GroupId == 21;
        }

        public bool IsMvdForm(int gfv) => GetForm(gfv).IsMvdForm();
        public bool IsCznForm(int gfv) => GetForm(gfv).IsCznForm();

        /// <summary>
        /// Это 2-НДФЛ?
        /// </summary>
        public bool Is2Ndfl(int gfv)
        {
            // Compares the GF part, so every variant of 105700 counts, not one single gfv.
            var gf = gfv.GetGF();
            return gf == 105700;
        }

        public bool IsSomeWarrant(int gfv)
        {
            return IsWarrant(gfv) || IsRepresentationWarrant(gfv);
        }

        public bool IsWarrant(int gfv)
        {
            return gfv == WarrantGfv;
        }

        public bool IsRepresentationWarrant(int gfv)
        {
            return gfv == RepresentationWarrantGfv;
        }

        /// <summary>
        /// These test only the start of the version property, so a value like "5.01" makes
        /// IsFormat5 true.
        /// </summary>
        public bool IsFormat5(int gfv) => IsXmlFormWithVersion(gfv, "5");
        public bool IsFormat4(int gfv) => IsXmlFormWithVersion(gfv, "4");
        public bool IsFormat3(int gfv) => IsTxtFormWithVersion(gfv, "3");
        public bool IsFormat2(int gfv) => IsTxtFormWithVersion(gfv, "2");

        public bool IsCustomsForm(int gfv)
        {
            var form = GetForm(gfv);
            // Customs forms are group 18 forms that also carry a DocumentModeID property; other
            // group 18 forms don't count.
            if (form.GroupId == 18)
                return form.Properties.ContainsKey("DocumentModeID");
            return false;
        }

        public bool IsImplementedForm(int gfv)
        {
            // Forms without an implemented attribute count as implemented.
            return GetFormBoolAttribute(gfv, "implemented", true);
        }

        public bool IsFns534Form(int gfv) => GetForm(gfv).IsFns534Form();
        public bool IsFns534Form(Form form) => form.IsFns534Form();

        public bool Is0409192(int gfv)
        {
            return gfv == 200401;
        }

        public bool IsLargeSmallBuhStatForm(int gfv)
        {
            // Always false, whatever the id.
            return false;
        }

        public bool IsBuhStatForm(int gfv)
        {
            var form = GetForm(gfv);
            return form.GroupId == 4 && form.FormatId == 8;
        }

        public bool IsBuhStatFormat(int gf)
        {
            // Unlike IsBuhStatForm, this works from the id's digits alone and needs no form in the
            // classification.
            return gf.GetGroupId() == 4 && gf.GetFormatId() == 8;
        }

        public bool IsBuhStatActualForm(int gfv)
        {
            return GetFormBoolAttribute(gfv, "isBuhStat", false);
        }

        public bool IsStatForm(int gfv) => GetForm(gfv).IsStatForm();

        public bool IsAttachmentWithTwoTitles(int gfv) => GetForm(gfv).IsAttachmentWithTwoTitles();
        public bool IsFNSForm(int gfv) => GetForm(gfv).IsFNSForm();
        public bool IsSpirtForm(int gfv) => GetForm(gfv).GroupId == 3;
        public bool IsIonForm(int gfv) => GetForm(gfv).IsIonForm();
        public bool IsAlcForm(int gfv) => GetForm(gfv).GroupId == 7;

        public bool IsRarForm(int gfv) => IsAlcForm(gfv) && GetForm(gfv).FormatId > 1;
        public bool IsFstForm(int gfv) => GetForm(gfv).GroupId == 5;
        public bool IsPfrForm(int gfv) => GetForm(gfv).IsPfrForm();
        public bool IsPfrForm(Form form) => form.IsPfrForm();
        public bool IsSfrForm(int gfv) => GetForm(gfv).IsSfrForm();
        public bool IsSfrForm(Form form) => form.IsSfrForm();
        public bool IsApplication(int gfv) => GetForm(gfv).IsApplication();
        public bool IsApplication(Form form) => form.IsApplication();

        public bool NeedsIdPolCheck(int gfv)
        {
            // An explicit checkIdPol attribute wins; otherwise every form outside the alcohol,
            // stat, FST and RPN checks needs the check.
            var needsIdPolCheck = TryGetFormBoolAttribute(gfv, "checkIdPol");
            if (needsIdPolCheck != null)
                return needsIdPolCheck.Value;

            return !IsAlcForm(gfv) && !IsStatForm(gfv) && !IsFstForm(gfv) && !IsRpnForm(gfv);
        }

        public bool IsFssForm(int gfv) => GetFormatOrForm(gfv).IsFssForm();

        public bool IsPoved(int gfv)
        {
            var form = GetFormatOrForm(gfv);
            return form.GroupId == 19 && form.FormatId == 3;
        }

        public bool IsControlAndSendDepricated(int gfv)
        {
            return GetFormBoolAttribute(gfv, "controlAndSendDepricated", false);
        }

        public bool FormIsTransferedToMri(int gfv)
        {
            // True for ION forms, groups 1 to 3, and both warrant ids.
            return IsIonForm(gfv) || GetForm(gfv).GroupId == 1 ||
                   GetForm(gfv).GroupId == 2 ||
                   GetForm(gfv).GroupId == 3 || IsSomeWarrant(gfv);
        }

        public bool IsNotRewriteIdFile(int gfv)
        {
            // Для формы ОС-1 не нужно при отправке перезаписывать файл с идом, т.к ид должен быть тот же.
            return gfv == 107802;
        }

        public bool FormMayNeedSomeWarrant(int gfv)
        {
            // An explicit needWarrant attribute decides; otherwise the representation warrant rule
            // below is used.
            bool? result = TryGetFormBoolAttribute(gfv, "needWarrant");
            if (result != null)
                return result.Value;
                
            return FormMayNeedARepresentationWarrant(gfv);
        }

        public bool FormMayNeedARepresentationWarrant(int gfv)
        {
            var form = GetForm(gfv);
            // && binds tighter than ||, so an ION form returns true on its own, without the group,
            // version and exclusion checks. Example: a group 1 form whose ВерсФорм starts with
            // "5", that is neither the representation warrant nor an NDS 2015 attachment, gives
            // true.
            return (form.GroupId == 1 ||
                    form.GroupId == 2 ||
                    form.GroupId == 10) &&
                   (IsFormat5(gfv) || IsFormat3(gfv) || IsFormat4(gfv)) 
                   && !IsRepresentationWarrant(gfv)
                   && !IsNds2015Attachment(gfv)   
                   || IsIonForm(gfv);
        }

        public bool TryGetWarrantGfv(int gfv, out int outGfv)
        {
            outGfv = 0;
            // Only the representation warrant is ever returned. When needWarrant is true but the
            // representation rule is false, the result is false with outGfv left at 0.
            if (FormMayNeedSomeWarrant(gfv))
            {
                if (FormMayNeedARepresentationWarrant(gfv))
                {
                    outGfv = RepresentationWarrantGfv;
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Является ли форма представительной
        /// </summary>
        public bool IsRepresentation(int gfv) => GetForm(gfv).IsRepresentation();
        public bool IsRepresentation(Form form) => form.IsRepresentation();

        public bool IsRepresentationLikeNormal(int gfv)
        {
            return GetFormBoolAttribute(gfv, "isRepresentationLikeFnsReport", false);
        }

        public bool IsRepresentationLike_113600(int gfv)
        {
            return GetFormBoolAttribute(gfv, "isRepresentationLike_113600", false);
        }

        public bool IsRepresentationLike_TaxSecret(int gfv)
        {
            return GetFormBoolAttribute(gfv, "isRepresentationLike_TaxSecret", false);
        }

        public bool IsRepresentationInventory(int gfv)
        {
            var gf = gfv.GetGF();
            // Either GF counts, for every variant.
            return gf == 107400 || gf == 117600;
        }

        public bool IsRepresentationDealings(int gfv)
        {
            var gf = gfv.GetGF();
            return gf == 107800;
        }

        public bool IsEsndsnp(int gfv)
        {
            var form = GetForm(gfv);
            var typeInf = form.Properties["ТипИнф"];
            return !string.IsNullOrEmpty(typeInf) && typeInf == "ЭСНДСТСНП";
        }

        public bool IsRepresentationBehavior(int gfv)
        {
            // Forms whose ТипИнф is ЭСНДСТСНП behave like representations; representation forms of
            // GF 107800 do not.
            return IsEsndsnp(gfv) || (IsRepresentation(gfv) && !IsRepresentationDealings(gfv));
        }

        /// <summary>
        /// Является ли форма бух. отчётом
        /// </summary>
        public bool IsBuhOtch(int gfv) => gfv.GetGroupId() == 2;

        public bool FormNeedTransformBeforePrint(int gfv)
        {
            return GetFormBoolAttribute(gfv, "needTransformBeforePrint", false);
        }

        public bool FormHasAttachments(int gfv)
        {
            return GetFormBoolAttribute(gfv, "hasAttachments", false);
        }

        public string GetTypeInf(int gfv)
        {
            var form = GetForm(gfv);
            // A form without ТипИнф falls back to ОТЧЕТНОСТЬНП.
            return form.Properties["ТипИнф"] ?? "ОТЧЕТНОСТЬНП";
        }

        public ContentType GetContentType(int gfv)
        {
            var contentType = GetForm(gfv).Properties["contentType"];
            // Enum.Parse is case-sensitive here and also accepts numeric strings, even ones no
            // member has. Any other unknown name throws ArgumentException and maps to Unknown.
            if (string.IsNullOrEmpty(contentType)) return ContentType.Unknown;
            try
            {
                return (ContentType) Enum.Parse(typeof(ContentType), contentType);
            }
            catch (ArgumentException)
            {
                return ContentType.Unknown;
            }
        }

        public string GetFormName(int gfv)
        {
            // An id equal to its own GF names a format, so the format's name is used instead of a
            // form's.
            if (gfv.GetGF() == gfv) return classification.GetFormat(gfv).Name;
            return GetForm(gfv).Name;
        }

        public bool IsFormWithEditableRequisitesInside(int gfv)
        {
            return IsIonForm(gfv) || RequisitesInRepresentation(gfv) || RequisitesInTaxForms(gfv) ||
                   RequisitesInBankForms(gfv) || IfnsKppInForms(gfv) || IsNotificationBank(gfv);
        }

        public bool NeedSPPFDCheck(int gfv)
        {
            var form = GetForm(gfv);
            // Reads the attribute from the form itself, even for ids ending in "00", unlike
            // TryGetFormBoolAttribute.
            var neesSPPFDCheck = form.GetBoolAttribute("needSPPFDCheck");
            if (neesSPPFDCheck != null)
                return neesSPPFDCheck.Value;
            // Without the attribute, group 1 forms need the check unless they are representations
            // or NDS 2015 attachments, and every group 2 form needs it.
            return (form.GroupId == 1 && !IsRepresentation(gfv) && !IsNds2015Attachment(gfv))
                   || form.GroupId == 2;
        }

        public bool NeedPopdCheck(int gfv)
        {
            var form = GetForm(gfv);
            var needPopdCheck = form.GetBoolAttribute("needPopdCheck");
            if (needPopdCheck != null)
                return needPopdCheck.Value;
            return false;
        }

        /// <summary>
        /// Это формат 3, напиханый в ФС1?
        /// </summary>
        public bool IsFormat3InFS(int gfv)
        {
            return GetFormBoolAttribute(gfv, "isFormat3InHl", false);
        }

        public bool FufIsTxtFormat(int gfv)
        {
            return IsFormat3InFS(gfv);
        }

        public bool SendForbidden(int gfv)
        {
            var form = GetForm(gfv);
            var sendForbidden = form.Properties["draft-info:sendForbidden"];
            // Only the text "true", in any letter case, forbids sending; a missing or other value
            // allows it.
            return string.Equals(sendForbidden, "true", StringComparison.InvariantCultureIgnoreCase);
        }

        public bool IsRepresentationLike_109500(int gfv)
        {
            return GetFormBoolAttribute(gfv, "isRepresentationLike_109500", false);
        }

        public bool IsLiquidateOrg(int gfv)
        {
            var variantId = gfv.GetVariantId();
            var gf = gfv.GetGF();

            // Liquidation forms are a fixed set of ids plus every variant of GF 104600 from
            // variant 7 upward; the two switches are checked before and after that range test.
            switch (gfv)
            {
                case 101412:
                case 101413:
                case 101414:
                case 102707:
                case 102708:
                case 102709:
                case 104202:
                case 104203:
                    return true;
            }

            if (gf == 104600 && variantId >= 7)
                return true;

            switch (gfv)
            {
                case 104707:
                case 104708:
                case 104810:
                case 104811:
                case 105102:
                case 105103:
                case 105302:
                case 105303:
                case 105604:
                case 105605:
                    return true;
            }

            return false;
        }


        public bool FormMayHaveCorrections(Form form)
        {
            // form-modifiers holds a bit string parsed into FormModifiersEnum flags; only the
            // Corrections bit matters here.
            var modifiers = EnumParser.ParseEnumFromBitsString<FormModifiersEnum>(form.Properties[
                "form-modifiers"], "Not able to parse form modifiers from string '{0}'", false);
            return ((modifiers & FormModifiersEnum.Corrections) != 0);
        }

        public bool FormMayHaveCorrections(int gfv)
        {
            return FormMayHaveCorrections(GetForm(gfv));
        }

        public bool IsFormHasTemplates(int gfv)
        {
            var hasTemplate = TryGetFormBoolAttribute(gfv, "hasTemplates");
            if (hasTemplate != null)
                return hasTemplate.Value;

            // Without a hasTemplates attribute, only ION forms have templates.
            return IsIonForm(gfv);
        }

        public bool RequisitesInRepresentation(int gfv)
        {
            return GetFormBoolAttribute(gfv, "requisitesInRepresentation",
                false);
        }

        public bool RequisitesInTaxForms(int gfv)
        {
            return GetFormBoolAttribute(gfv, "requisitesInTaxForms", false);
        }

        public bool RequisitesInBankForms(int gfv)
        {
            return GetFormBoolAttribute(gfv, "requisitesInBankForms", false);
        }

        public bool IsRpnForm(int gfv) => gfv.GetGroupId() == 17 && gfv.GetFormatId() > 1;

        public bool IfnsKppInForms(int gfv)
        {
            var variantId = gfv.GetVariantId();
            var gf = gfv.GetGF();

            // Example: a GF 104600 form has the IFNS KPP inside only from variant 9 up, while
            // IsLiquidateOrg counts the same GF from variant 7.
            return gf == 107600 ||
                   gf == 108100 ||
                   (gf == 104600 && variantId > 8) ||
                   (gf == 105100 && variantId > 2) ||
                   (gf == 105300 && variantId > 2);
        }

        public bool SwitchOrganizationOnlyInn(int gfv)
        {
            // FSS forms always use INN only; others depend on hasOnlyInn, false by default.
            if (IsFssForm(gfv)) 
                return true;

            return GetFormBoolAttribute(gfv, "hasOnlyInn",
                false);
        }

        public bool IsReportWithPayerInnKpp(int gfv)
        {
            return !IsStatForm(gfv) && !IsNds2015Attachment(gfv);
        }

        public bool IsNds2015Attachment(int gfv) => GetFormatOrForm(gfv).IsNds2015Attachment();
        public bool IsNdsDeclaration(int gfv) => GetFormatOrForm(gfv).IsNdsDeclaration();
        public bool IsNdsReport(int gfv) => GetFormatOrForm(gfv).IsNdsReport();
        public bool IsNotificationBank(int gfv) => IsNotificationBank(GetForm(gfv));
        public bool IsNotificationBank(Form form)
        {
            var typeInf = form.Properties["ТипИнф"];
            return !string.IsNullOrEmpty(typeInf) && typeInf == "УВЕДОМЛЕНИЕ";
        }

        public int GetGfvByFormFileName(string templateName)
        {
            // Both names lose every underscore and dot before the test, and the template must
            // contain the form file name. Example: "NO_NDS" becomes "NONDS" and matches template
            // "NO_NDS_1.xml", which becomes "NONDS1xml". When several form file names fit one
            // template, the result is 0, the same as no match.
            var matchingForms = trashContainer.AllFormsFilenameToGfv.Where(formFileName => IsSame(formFileName.Key, templateName)).ToList();
            return matchingForms.Count == 1 ? matchingForms[0].Value : 0;
        }

        public bool CanEdit(int gfv)
        {
            var form = GetForm(gfv);
            var editors = form.Properties["editors"];
            // Any non-empty editors property makes the form editable; its value is not otherwise
            // read.
            return !string.IsNullOrEmpty(editors);
        }

        public string GetEditingMessage(int gfv)
        {
            var form = GetForm(gfv);
            return form.Properties["possibility:editingMessage"];
        }

        public bool CanSend(int gfv)
        {
            // Sending is allowed unless possibility:sending is explicitly false.
            return GetFormBoolAttribute(gfv, "possibility:sending", true);
        }

        public string GetSendingMessage(int gfv)
        {
            var form = GetForm(gfv);
            return form.Properties["possibility:sendingMessage"];
        }

        public bool HasNoRepresentativeByFormat(int gfv)
        {
            return GetFormBoolAttribute(gfv, "hasNoRepresentativeByFormat",
                false);
        }

        public string[] GetStoppedPathsForPropertiesReader(int gfv)
        {
            var form = GetForm(gfv);
            var stoppedPaths = form.Properties["properties-reader:stopped-paths"];
            // A missing property gives an empty array; an empty string gives one empty path, since
            // Split keeps it.
            return stoppedPaths?.Split('|') ?? new string[0];
        }

        public bool FormWithRepresentative(int gfv, string prPodp)
        {
            // && binds tighter than ||. Example: prPodp "2" gives true unless the form is
            // 113600-like or tax-secret-like. "4" or "5" need a group 2 form or a normal
            // representation, "4" or "6" a 109500-like form, and "3" a 113600-like form.
            return (prPodp == "2" && !IsRepresentationLike_113600(gfv) && !IsRepresentationLike_TaxSecret(gfv)) ||
                   (gfv.GetGroupId() == 2 || IsRepresentationNormal(gfv)) &&
                   (prPodp == "4" || prPodp == "5") ||
                   (IsRepresentationLike_109500(gfv) && (prPodp == "4" || prPodp == "6")) ||
                   (IsRepresentationLike_113600(gfv) && prPodp == "3");
        }

        public bool NeedBossName(int gfv, string prPodp)
        {
            // prPodp "1" always needs the boss name. Otherwise "3" needs a group 2 form or a
            // normal representation, "3" or "5" a 109500-like form, and "2" a 113600-like or
            // tax-secret-like form.
            return prPodp == "1" || (gfv.GetGroupId() == 2 || IsRepresentationNormal(gfv)) &&
                   prPodp == "3" ||
                   IsRepresentationLike_109500(gfv) && (prPodp == "3" || prPodp == "5") ||
                   (IsRepresentationLike_113600(gfv) || IsRepresentationLike_TaxSecret(gfv)) && prPodp == "2";
        }

        public int? GetDaysInMonth(int year, int month)
        {
            // DateTime.DaysInMonth throws ArgumentOutOfRangeException outside these ranges, so
            // invalid input gives null instead.
            if (year >= 1 && year <= 9999 && month >= 1 && month <= 12)
                return DateTime.DaysInMonth(year, month);
            return null;
        }

        public IEnumerable<Form> GetFormsByFileNameWithPrefix(string fileName)
        {
            // Forms without formPrefix are skipped, and the prefix test uses invariant-culture
            // comparison, not ordinal. The query is lazy and runs again each time it is
            // enumerated.
            return classification.Forms.Where(p =>
            {
                var prefix = p.Value.Properties["formPrefix"];
                return prefix != null && fileName.StartsWith(prefix, StringComparison.InvariantCulture);
            }).Select(p => p.Value);
        }

        public IEnumerable<int> GetGFByFileNameWithPrefix(string fileName)
        {
            // Several matching forms of one format collapse into a single GF.
            return GetFormsByFileNameWithPrefix(fileName).Select(f => f.Id.GetGF()).Distinct();
        }

        public bool IsFormat9(int gfv) => IsXmlFormWithVersion(gfv, "9");

        private bool IsXmlFormWithVersion(int gfv, string version)
        {
            var form = GetForm(gfv);
            return IsFnsFormWithVersion(form, "ВерсФорм", version);
        }

        private bool IsTxtFormWithVersion(int gfv, string version)
        {
            var form = GetForm(gfv);
            
            if (form.GroupId == 3)
            {
                // Group 3 forms must define ВерсФорм; without it this throws instead of returning
                // false.
                var versionProperty = form.Properties["ВерсФорм"] ?? throw new Exception($"ВерсФорм os not defined for {gfv}");
                return versionProperty.StartsWith(version);
            }

            return IsFnsFormWithVersion(form, "ВерФОтч", version);
        }

        private bool IsFnsFormWithVersion(Form form, string propertyName, string version)
        {
            // Only groups 1, 2, 10, 15 and 666 are checked for these version properties; any other
            // group gives false.
            if (form.GroupId != 1 &&
                form.GroupId != 2 &&
                form.GroupId != 10 &&
                form.GroupId != 15 &&
                form.GroupId != 666)
                return false;
            var propertyValue = form.Properties[propertyName];
            return propertyValue != null && propertyValue.StartsWith(version);
        }

        private bool IsSame(string formFileName, string templateName)
        {
            var s1 = SimplifyFileName(formFileName);
            var s2 = SimplifyFileName(templateName);
            // The test is one-way: the simplified template must contain the simplified form file
            // name, not the reverse.
            return s2.Contains(s1);
        }
        private static string SimplifyFileName(string fileName) => fileName.Replace("_", "").Replace(".", "");

        private Form GetForm(int gfv)
        {
            return classification.GetForm(gfv);
        }

        private Form GetFormat(int gf)
        {
            return classification.GetFormat(gf);
        }

        private Form GetFormatOrForm(int id)
        {
            // An id equal to its GF is a format id and goes to GetFormat; other ids go to GetForm.
            return id.GetGF() == id ? GetFormat(id) : GetForm(id);
        }

        private bool GetFormBoolAttribute(int gfv, string name, bool defaultValue)
        {
            bool? result = TryGetFormBoolAttribute(gfv, name);
            return result ?? defaultValue;
        }

        private bool? TryGetFormBoolAttribute(int gfv, string name)
        {
            // Ids whose decimal text ends in "00" are read as formats, so 105700 reads the format
            // and 105701 the form. A format-level attribute thus answers for the format id itself,
            // while GetFormatOrForm uses the GetGF comparison instead of this digit test.
            var form = gfv.ToString().EndsWith("00") ? GetFormat(gfv) : GetForm(gfv);
            return form.GetBoolAttribute(name);
        }

        private bool IsRepresentationNormal(int gfv)
        {
            // A normal representation is a representation that is not FnsReport-like, 109500-like
            // or 113600-like; being tax-secret-like does not exclude it.
            return IsRepresentation(gfv) && !IsRepresentationLikeNormal(gfv) && !IsRepresentationLike_109500(gfv) &&
                   !IsRepresentationLike_113600(gfv);
        }
    }
}
