using System;
using System.Text;
using System.Text.RegularExpressions;
using Kontur.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;

using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Tools;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
	/// <summary>
	/// Класс для работы с отчётными, учетными формами и отчётами о документах
	/// </summary>
	public class FnsHelper : Helper
	{
	    private readonly IClassificationSnapshot classificationSnapshot;

	    public FnsHelper(IClassificationSnapshot classificationSnapshot)
        {
	        this.classificationSnapshot = classificationSnapshot;
	    }

        /// <summary>
        /// ФНС. Разборка имени файла отчёта. 
        /// </summary>
        /// <param name="gfv">Код формата</param>
        /// <param name="idFile">Имя файла отчёта, может быть null</param>
        /// <param name="idPol">ИдПол или null</param>
        /// <param name="mriCode">ИдНО или null</param>
        /// <param name="correctFileName">имя файла с корректным расширением для декларации</param>
        public static void ParseIdFile(int gfv, string idFile, out string idPol, out string mriCode, out string correctFileName)
        {
            string prefix, senderInn, senderKpp, guid;
            ParseIdFile(gfv, idFile, out prefix, out idPol, out mriCode, out correctFileName, out senderInn, out senderKpp, out guid);
        }

        /// <summary>
        /// ФНС. Разборка имени файла отчёта. 
        /// </summary>
        /// <param name="gfv">Код формата</param>
        /// <param name="idFile">Имя файла отчёта, может быть null</param>
        /// <param name="correctFileName">имя файла с корректным расширением для декларации</param>
        /// <param name="prefix">префикс имени файла</param>
        /// <param name="idPol">ИдПол или null</param>
        /// <param name="mriCode">ИдНО или null</param>
        /// <param name="senderInn">ИНН отправителя</param>
        /// <param name="senderKpp">КПП отправителя</param>
        /// <param name="guid">Идентификатор файла</param>
        public static void ParseIdFile(int gfv, string idFile, out string prefix, out string idPol, out string mriCode, out string correctFileName, out string senderInn, out string senderKpp, out string guid)
        {
            correctFileName = null;
            mriCode = null;
            idPol = null;
            senderInn = null;
            senderKpp = null;
            prefix = null;
            guid = null;
            if (idFile == null)
            {
                return;
            }

            //ФНС закончились гуиды вида [^_]{1,36} . Они выдали новый возможный формат гуида [0-9A-F-]{36}.
            // Чтобы не сломать наш хай-кей, сделал оба формата гуидов возможными
            string pattern = @"^(?<prefix>[^_]+_[^_]+)_((?<A>\d{4})_)?(?<K>\d{4})_(?<senderId>\d{10}[0-9A-Fa-f]{9}|\d{12})_(\d{8})_(?<guid>.{1,36})$";
            // These form groups put the sender before the recipient code and have no inspection
            // code A, so the pattern changes by GF.
            int gf = IdHelperCore.GetGF(gfv);
            switch (gf)
            {
                case 111400:
                case 127000:
                case 127100:
                case 127200:
                case 127300:
                    pattern = @"^(?<prefix>[^_]+)_(?<senderId>\d{10}[0-9A-Fa-f]{9}|\d{12})_(?<K>\d{4})_(.{1,36})_(\d{8})_(?<guid>.{1,36})$";
                    break;
            }

            Match m = Regex.Match(idFile, pattern);
            if (m.Success)
            {
                prefix = m.Groups["prefix"].Value;
                correctFileName = idFile + ".xml";
                idPol = m.Groups["K"].Value;
                // When A is missing or equals the recipient code K, mriCode is empty rather than
                // null. A null result is kept only for a name that does not match.
                mriCode = m.Groups["A"].Value != idPol ? m.Groups["A"].Value : string.Empty;

                guid = m.Groups["guid"].Value;

                string senderId = m.Groups["senderId"].Value;
                // A 19-character sender id splits into a 10-character INN and a 9-character KPP. A
                // 12-digit id is an INN with no KPP.
                if (senderId.Length == 19)
                {
                    senderInn = senderId.Substring(0, 10);
                    senderKpp = senderId.Substring(10);
                }
                else
                {
                    senderInn = senderId;
                }
            }
        }

		public override string BuildPeriodDescription(string годПериодОтч, string периодОтч)
		{
			var builder = new StringBuilder();
		    if (периодОтч != null)
		    {
		        switch (периодОтч)
		        {
		                // Для Расчетов и Выплат (работа с физлицами) и для новых Деклараций по НДС.
		            case "35":
		            case "36":
		            case "37":
		            case "38":
		            case "39":
		            case "40":
		            case "41":
		            case "42":
		            case "43":
		            case "44":
		            case "45":
		            case "46":
		                // Codes 35 to 46 map to months 1 to 12, so "35" gives "месяц 1, ".
		                builder.AppendFormat("месяц {0}, ", (Int32.Parse(периодОтч) - 34));
		                break;

		                // Для Справок доходах граждан
		            case "57":
		            case "58":
		            case "59":
		            case "60":
		            case "61":
		            case "62":
		            case "63":
		            case "64":
		            case "65":
		            case "66":
		            case "67":
		            case "68":
		                // Codes 57 to 68 map to months 1 to 12, for example 68 gives month 12.
		                builder.AppendFormat("месяц {0}, ", (Int32.Parse(периодОтч) - 56));
		                break;

		                // Для Справок ЕСН
		            case "71":
		            case "72":
		            case "73":
		            case "74":
		            case "75":
		            case "76":
		            case "77":
		            case "78":
		            case "79":
		            case "80":
		            case "81":
		            case "82":
		                // Codes 71 to 82 map to months 1 to 12.
		                builder.AppendFormat("месяц {0}, ", (Int32.Parse(периодОтч) - 70));
		                break;

                    // Для Справок расчетов с бюджетом и Протоколов о задолженности и 
                    // для последних редакций Расчетов (ранее Деклараций) по НДС
		            case "14": // 1-е полугодие
		            case "17": // 1-е полугодие ликвидируемого юридического лица
		            case "47": // При ликвидации юридического лица до окончания отчетного (налогового) периода
		            case "31": // 1 полугодие
		            case "52": // Имущество реорганизованных (ликвидированных) иностранных контрагентов, без прав собственности
		            case "92":
		                builder.AppendFormat("полугодие, ");
		                break;

                        // для l'decl 
                    case "15": //9 месяцев
                    case "18": //9 месяцев ликвидируемого юридического лица
                    case "33": // 9 месяцев
                    case "48": //За 9 месяцев
                    case "53": // h_period = 53	"За 9 месяцев" 
                    case "93":
                        builder.AppendFormat("9 месяцев, ");
                        break;

                        // Для псевдолинейных форм
                    case "13": // первый квартал
                    case "21": //1-й квартал
                    case "25": // 1-й квартал
                    case "51": // Квартал, если отчетным (налоговым) периодом этого документа является квартал, в котором произошел распад участия в консолидированной группе плательщиков
                    case "91":
		                builder.AppendFormat("первый квартал, ");
		                break;
                        // Для псевдолинейных форм
                    case "22": // второй квартал
                    case "26": // 2-й квартал
                    case "54": // Квартал, если отчетным (налоговым) периодом этого документа является квартал, в котором прекратилось участие участников консолидированной группы налогоплательщиков в консолидированной группе с учетом особенностей, установленных пунктом 10 статьи 25.4 Кодекса
		                builder.AppendFormat("второй квартал, ");
		                break;
                        // Для псевдолинейных форм
                    case "23":// третий квартал
                    case "27":// 3-й квартал
                    case "55":// Квартал, если в течение отчётного (налогового) периода деятельность в качестве участника консолидированной группы налогоплательщиков прекращена юридическим лицом в связи с реорганизацией в форме слияния или в иных случаях, когда к юридическому лицу переходят все права и обязанности реорганизованного юридического лица
		                builder.AppendFormat("третий квартал, ");
		                break;
                        // Для псевдолинейных форм
                    case "24": // четвёртый квартал
                    case "28": // 4-й квартал
                    case "56": // Квартал, если в течение отчётного (налогового) периода деятельность в качестве участника консолидированной группы налогоплательщиков прекращена юридическим лицом в связи с ликвидацией
		                builder.AppendFormat("четвёртый квартал, ");
		                break;

                        // Для псевдолинейных форм
                    case "50": //Месяц, если отчетным (налоговым) периодом этого документа является последний налоговый период, в котором произошел распад участия в консолидированной группе плательщиков
		                builder.AppendFormat("последний налоговый период, ");
		                break;

		            default:
		                //16 Последний месяц налогового периода

                        // у прочих форм
		                int period;
		                // Plain codes "1" to "12", including "01", print as given. Any other
		                // unknown code adds no period text, only the year.
		                if (Int32.TryParse(периодОтч, out period) && period >= 1 && period <= 12) builder.AppendFormat("месяц {0}, ", периодОтч);
		                break;
		        }
		        
		    }
		    if (годПериодОтч != null)
		        builder.AppendFormat("год {0}", годПериодОтч);

		    return builder.ToString();
		}

		public override void InitPeriods(string годПериодОтч, string периодОтч, out DateTime begin, out DateTime end, out int periodCode)
		{
			end = begin = DateTime.MinValue;
			periodCode = UnknownPeriodCode;

		    int intГод;
			// Unlike AlcHelper, year 0 is rejected here, since DateTime needs a year from 1 to
			// 9999.
			if (!Int32.TryParse(годПериодОтч, out intГод) || intГод>9999 || intГод<1) return;
			begin = end = new DateTime(intГод, 1, 1);

			if (!String.IsNullOrEmpty(периодОтч))
			{
                int intOtcetPeriod;
			    // A period that is not numeric resets both dates to MinValue and returns, but
			    // periodCode has already been set to -1 and stays -1.
			    if (!int.TryParse(периодОтч, out intOtcetPeriod))
			    {
			        end = begin = DateTime.MinValue;
                    return;
			    }

                // periodCode takes the raw period value before the switch. Only the fallback
                // branches rewrite it to 34.
                periodCode = intOtcetPeriod;
				switch (intOtcetPeriod)
				{

                        // calculations or f6/f7
                    case 35:
                    case 36:
                    case 37:
                    case 38:
                    case 39:
                    case 40:
                    case 41:
                    case 42:
                    case 43:
                    case 44:
                    case 45:
                    case 46:
						// Months are offset by 34, so period 40 is June: begin is June 1 and end
						// is June 30.
						var month = intOtcetPeriod - 34;
						begin = new DateTime(intГод, month, 1);
						end = begin.AddMonths(1).AddDays(-1);
						break;

                        // income certificates
                    case 57:
                    case 58:
                    case 59:
                    case 60:
                    case 61:
                    case 62:
                    case 63:
                    case 64:
                    case 65:
                    case 66:
                    case 67:
                    case 68:
						var month1 = intOtcetPeriod - 56;
						begin = new DateTime(intГод, month1, 1);
						end = begin.AddMonths(1).AddDays(-1);

				        break;

                        // unified social tax certificates
                    case 71:
                    case 72:
                    case 73:
                    case 74:
                    case 75:
                    case 76:
                    case 77:
                    case 78:
                    case 79:
                    case 80:
                    case 81:
                    case 82:
						var month2 = intOtcetPeriod - 70;
						begin = new DateTime(intГод, month2, 1);
						end = begin.AddMonths(1).AddDays(-1);
						break;

                        // tax returns
                        // псевдолинейный отчётный период - полугодие  
                    case 14: // 1-е полугодие
                    case 17: // 1-е полугодие ликвидируемого юридического лица
                    case 31: // 1 полугодие
                    case 47: // При ликвидации юридического лица до окончания отчетного (налогового) периода
                    case 52: // Имущество реорганизованных (ликвидированных) иностранных контрагентов, без прав собственности
                    case 92:
                        begin = new DateTime(intГод, 1, 1);
                        end = begin.AddMonths(6).AddDays(-1);
                        break;

                        // для l'decl 
                    case 15: //9 месяцев
                    case 18: //9 месяцев ликвидируемого юридического лица
                    case 33: // 9 месяцев
                    case 48: //За 9 месяцев
                    case 53: // h_period = 53	"За 9 месяцев" 
                    case 93:
                        begin = new DateTime(intГод, 1, 1);
                        end = begin.AddMonths(9).AddDays(-1);
                        break;

                    // псевдолинейные форм
                    case 13: // первый квартал
                    case 21: //1-й квартал
                    case 25: // 1-й квартал
                    case 51: // Квартал, если отчетным (налоговым) периодом этого документа является квартал, в котором произошел распад участия в консолидированной группе плательщиков
                    case 91:
                        begin = new DateTime(intГод, 1, 1);
                        end = begin.AddMonths(3).AddDays(-1);
                        break;

                    // псевдолинейные форм
                    case 22: // второй квартал
                    case 26: // 2-й квартал
                    case 54: // Квартал, если отчетным (налоговым) периодом этого документа является квартал, в котором прекратилось участие участников консолидированной группы налогоплательщиков в консолидированной группе с учетом особенностей, установленных пунктом 10 статьи 25.4 Кодекса
                        // The second quarter runs from April 1 for three months and ends June 30.
                        // The third and fourth quarters follow the same pattern from July and
                        // October.
                        begin = new DateTime(intГод, 4, 1);
                        end = begin.AddMonths(3).AddDays(-1);
                        break;

                    // псевдолинейные форм
                    case 23:// третий квартал
                    case 27:// 3-й квартал
                    case 55:// Квартал, если в течение отчётного (налогового) периода деятельность в качестве участника консолидированной группы налогоплательщиков прекращена юридическим лицом в связи с реорганизацией в форме слияния или в иных случаях, когда к юридическому лицу переходят все права и обязанности реорганизованного юридического лица
                        begin = new DateTime(intГод, 7, 1);
                        end = begin.AddMonths(3).AddDays(-1);
                        break;

                    // псевдолинейные форм
                    case 24: // четвёртый квартал
                    case 28: // 4-й квартал
                    case 56: // Квартал, если в течение отчётного (налогового) периода деятельность в качестве участника консолидированной группы налогоплательщиков прекращена юридическим лицом в связи с ликвидацией
                        begin = new DateTime(intГод, 10, 1);
                        end = begin.AddMonths(3).AddDays(-1);
                        break;
                    default:
						// The code is matched on its text. Codes starting with "0" or "1" are
						// months, such as "05" or "11", or the special codes 16 and others from 10
						// to 19.
						if (периодОтч.StartsWith("1") || периодОтч.StartsWith("0"))
						{
                            if (intOtcetPeriod == 16) // Последний месяц налогового периода
						    {
						        // Code 16 covers the whole year starting from January 1.
						        end = begin.AddYears(1).AddDays(-1);
                            }
						    else if (intOtcetPeriod > 12 || intOtcetPeriod < 1)
						    {
                                // Codes 10 and 13 to 19 (other than 16) that reach this point give
                                // MinValue dates but keep their raw periodCode.
                                end = begin = DateTime.MinValue;
						    }
                            else
						    {
						        begin = new DateTime(intГод, intOtcetPeriod, 1);
						        end = begin.AddMonths(1).AddDays(-1);
						    }
						}
						else
						{
							// year
							end = begin.AddYears(1).AddDays(-1);

                            // Other unknown codes are treated as a full year with periodCode 34,
                            // except 50, 95 and 96, which keep their own code.
                            if (periodCode != 50 && periodCode != 95 && periodCode != 96) periodCode = 34;
                        }

                        break;
                }
            }
			else
			{
				// year
				end = begin.AddYears(1).AddDays(-1);
				
				// An empty period means a full year, with the same code 34 as the unknown-code
				// fallback.
				periodCode = 34;
			}
		}

		public override string PreparePeriod(DateTime value1, DateTime value2, bool includeYear = true)
		{
			return PeriodHelper.PreparePeriod(value1, value2, includeYear);
		}

		public override string PreparePeriod(long ticks1, long ticks2, bool includeYear = true)
		{
			return PeriodHelper.PreparePeriod(ticks1, ticks2, includeYear);
		}

        public override string GetFormatCode(int gfv)
        {
            Form form = this.classificationSnapshot.Classification.GetForm(gfv);
            // Uses the КНД code, and falls back to "Индекс" when the form has no КНД property.
            return form.Properties["КНД"] ?? form.Properties["Индекс"];
        }
	}
}
