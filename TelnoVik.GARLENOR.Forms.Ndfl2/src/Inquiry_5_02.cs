/*
 * Wraps one СпрДоход element. The constructor reads the ПолучДох child, every СведДох child and
 * five attributes into properties. Validate and Check then collect errors from those parts. Check
 * also adds a rule that no two income blocks on this certificate share a rate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    /// <summary>
    /// СпрДоход
    /// </summary>
    public class Inquiry_5_02 : ValidatableXmlNode
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="schema">схема, содержащая текущий элемент</param>
        /// <param name="node">XML-документ</param>
        public Inquiry_5_02(XmlSchema schema, XmlNode node)
            : base(schema, node)
        {
            var payerNode = node.SelectSingleNode("ПолучДох");
            // Payer stays null when there is no ПолучДох child, and both Validate and Check test
            // for that before using it.
            Payer = payerNode != null ? new ПолучДох(schema, payerNode) : null;
            // Infos is only assigned here, always as a new list, so it is empty rather than null
            // when there are no СведДох children.
            Infos = new List<СведДох_5_02>();
            foreach (XmlNode infoNode in node.SelectNodes("СведДох"))
                Infos.Add(new СведДох_5_02(schema, infoNode));
            // Each attribute is read through Return with string.Empty as the fallback value.
            НомСпр = node.SelectSingleNode("@НомСпр")
                         .Return(n => n.Value, string.Empty);
            Признак = node.SelectSingleNode("@Признак")
                          .Return(n => n.Value, string.Empty);
            ДатаДок = node.SelectSingleNode("@ДатаДок")
                          .Return(n => n.Value, string.Empty);
            ОтчетГод = node.SelectSingleNode("@ОтчетГод")
                           .Return(n => n.Value, string.Empty);
            КодНО = node.SelectSingleNode("@КодНО")
                        .Return(n => n.Value, string.Empty);
        }

        /// <summary>
        /// Блок 1 - Данные о физическом лице - получателе дохода
        /// </summary>
        public ПолучДох Payer { get; private set; }

        /// <summary>
        /// Блок 2 - Сведения о доходах физического лица
        /// </summary>
        public List<СведДох_5_02> Infos { get; private set; }

        /// <summary>
        /// Атрибут - номер справки
        /// </summary>
        public string НомСпр { get; private set; }

        /// <summary>
        /// Атрибут - признак справки
        /// </summary>
        public string Признак { get; private set; }

        /// <summary>
        /// Атрибут - дата подачи документа (ДД.ММ.ГГГГ)
        /// </summary>
        public string ДатаДок { get; private set; }

        /// <summary>
        /// Атрибут - отчетный год
        /// </summary>
        public string ОтчетГод { get; private set; }

        /// <summary>
        /// Атрибут - код налогового органа
        /// </summary>
        public string КодНО { get; private set; }

        /// <summary>
        /// Валидация
        /// </summary>
        public List<Error> Validate()
        {
            var errors = new List<Error>();

            // Validation is handed to the child objects only when there is a payer and at least
            // one income block; otherwise the base class validates the node as a whole.
            if ((Payer != null) && (Infos != null) && (Infos.Count > 0))
            {
                errors.AddRange(Payer.Validate());
                errors.AddRange(Infos.SelectMany(info => info.Validate()));
            }
            else
            {
                // The return value of base.Validate() is not used; the errors handed back are
                // whatever ErrorLog holds after the call.
                base.Validate();
                errors.AddRange(ErrorLog);
            }

            return errors;
        }

        /// <summary>
        /// Проверка
        /// </summary>
        public List<Error> Check()
        {
            var errors = new List<Error>();

            // Unlike Validate, an empty Infos list passes this test, and the per-block and
            // uniqueness checks then add nothing. A null Payer skips all checks and gives an empty
            // list.
            if ((Payer != null) && (Infos != null))
            {
                errors.AddRange(Payer.Check());
                errors.AddRange(Infos.SelectMany(info => info.Check()));
                errors.AddRange(Payer.CheckCodes());
                errors.AddRange(Infos.SelectMany(info => info.CheckCodes()));
                errors.AddRange(CheckInfosOnUnique());
            }

            return errors;
        }

        /// <summary>
        /// Проверка, что в отчете не может быть двух блоков "Сведения о доходах физического лица" с одинаковой ставкой (для данной справки)
        /// </summary>
        private IEnumerable<Error> CheckInfosOnUnique()
        {
            var errors = new List<Error>();
            // Counts income blocks per rate string. The listed rates start at zero, so their first
            // block counts as 1, the same as an unlisted rate, which is added with 1.
            var rateByCount = new Dictionary<string, int>
            {
                {"9", 0},
                {"13", 0},
                {"15", 0},
                {"30", 0},
                {"35", 0},
            };

            for (var i = 0; i < Infos.Count; ++i)
            {
                var info = Infos[i];
                var rate = info.Ставка;
                if (rateByCount.ContainsKey(rate))
                    rateByCount[rate]++;
                else
                    rateByCount.Add(rate, 1);
                // Each repeated block yields one error. For example, rates 13, 13, 13 count 1, 2,
                // 3 and give two errors, all pointing at the schema path of СведДох rather than at
                // a specific block.
                if (rateByCount[rate] > 1)
                    errors.Add(ErrorLog.NewError(CollectUserFrendlyPathByXsdSchema(ReqursiveElementSearchInXsdSchemaByName("СведДох"), "СведДох"), "В справке уже присутствует блок \"Сведения о доходах физического лица\" по ставке " + rate + "%"));
            }
            return errors;
        }
    }
}
