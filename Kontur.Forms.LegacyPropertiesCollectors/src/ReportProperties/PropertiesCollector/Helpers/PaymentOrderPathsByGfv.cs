/*
 * Stores, per form version number, where payment-order data sits in a report's XML, and returns it
 * by lookup. Each PaymentOrderPaths pairs an absolute XPath for a repeating element with KBK,
 * amount and OKTMO sources and a GeneralKey choice. Each source is either an XPath, mostly written
 * relative to that element with "./", or a fixed value from CreateValue. FindByGfv tries the exact
 * gfv key first, then the key IdHelperCore.GetGF derives from it, and returns null when neither is
 * in the table. The table is built once, when the type is first used, and after that it is only
 * read.
 */
using System.Collections.Generic;
using Kontur.FormsClassification.Tools;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    public static class PaymentOrderPathsByGfv
    {
        /// <summary>
        /// Путь к ОКТМО, спрятанному внутри формулы
        /// </summary>
        private const string xPathForOktmoIn104900 = @"concat(substring(./@ОКТМО_Пер, 1, number(boolean(./@ОКТМО_Пер))*string-length(./@ОКТМО_Пер)),substring(./@ОКТМО, 1, number(not(boolean(./@ОКТМО_Пер)))*string-length(./@ОКТМО)))";

        /// <summary>
        /// Two-level lookup: if both the full gfv and its GetGF result are keys, the full gfv entry
        /// wins. For example, 102206 and 101805 are keys and match directly. A gfv that is not
        /// listed falls back to GetGF(gfv), and if that key is also absent the result is null.
        /// ContainsKey followed by the indexer costs two hash lookups per hit.
        /// </summary>
        public static Paths FindByGfv(int gfv)
        {
            if (paths.ContainsKey(gfv)) // value в gfv
                return paths[gfv];
            var gf = IdHelperCore.GetGF(gfv);
            if (paths.ContainsKey(gf)) //просто формат
                return paths[gf];
            // Null means no payment-order layout is known for this version; nothing is thrown, so
            // callers must check for it.
            return null;
        }

        #region paths
        /// <summary>
        /// The collection initializer calls Add for each pair, so a repeated key throws
        /// ArgumentException during static initialization. After that, every use of the class fails
        /// with TypeInitializationException, so keys must stay unique. Within one key, the list
        /// holds one PaymentOrderPaths per amount source, so the same element path can appear
        /// several times with different Amount paths.
        /// </summary>
        private static readonly Dictionary<int, Paths> paths = new Dictionary<int, Paths>
            {
                {101400, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // The first two entries walk the same НалПУАв elements but read
                                // KBK and amount from different children, ФедБдж and СубБдж. Each
                                // element can therefore supply two lines that share the ОКТМО
                                // attribute on the element itself. The third entry switches to
                                // НалПУПроц, with KBK and ОКТМО on the element and the amount one
                                // level down in УплСрок.
                                GeneralMultipleElement = @"/Файл/Документ/Прибыль/НалПУ/НалПУАв",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./ФедБдж/@КБК"),
                                Amount = PathOrValue.CreatePath("./ФедБдж/@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },

                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/Прибыль/НалПУ/НалПУАв",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./СубБдж/@КБК"),
                                Amount = PathOrValue.CreatePath("./СубБдж/@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },

                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/Прибыль/НалПУ/НалПУПроц",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./УплСрок/@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {101000, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // All three entries match the same СумУплНП elements with the same
                                // KBK and ОКТМО attributes. They differ only in the amount
                                // attribute (СумПУ_173.5, СумПУ_173.1, СумПУ_СЗПК), so each amount
                                // attribute on one element has its own entry.
                                GeneralMultipleElement = @"/Файл/Документ/НДС/СумУплНП",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@СумПУ_173.5"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                        
                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/НДС/СумУплНП",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@СумПУ_173.1"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },

                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/НДС/СумУплНП",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@СумПУ_СЗПК"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {105300, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // This is the plainest layout, repeated by several keys below:
                                // KBK, amount (НалПУ) and ОКТМО are all attributes of each matched
                                // СумНалПУ element.
                                GeneralMultipleElement = @"/Файл/Документ/ИмущАв/СумНалПУ",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {104800, new Paths(new List<PaymentOrderPaths> 
                    {
                        new PaymentOrderPaths
                            {
                                // KBK comes from CreateValue, so it is one constant for every
                                // matched СумПУВД element and is not read from the document; only
                                // amount and ОКТМО vary per element.
                                GeneralMultipleElement = @"/Файл/Документ/ЕНВД/СумНалПУВД/СумПУВД",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreateValue("18210502010021000110"),
                                Amount = PathOrValue.CreatePath("./@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {104900, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // KBKs are fixed here, and ОКТМО uses xPathForOktmoIn104900, which
                                // picks ОКТМО_Пер when that attribute exists and ОКТМО otherwise.
                                // number(boolean()) of the attribute is 1 or 0, so one substring
                                // keeps its full length and the other becomes empty. With
                                // ОКТМО_Пер="111" and ОКТМО="222" you get substring("111",1,1*3) +
                                // substring("222",1,0*3) = "111". Without ОКТМО_Пер the first part
                                // has length 0 and the result is "222". An ОКТМО_Пер that is
                                // present but empty still counts as present, so the result is "".
                                // The second and third entries share element and KBK but differ in
                                // amount source.
                                GeneralMultipleElement = @"/Файл/Документ/УСН/СумНалПУ_НП",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreateValue("18210501011011000110"),
                                Amount = PathOrValue.CreatePath("./@НалПУУменПер"),
                                Oktmo = PathOrValue.CreatePath(xPathForOktmoIn104900),
                            },

                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/УСН/СумНалПУ_СмНП",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreateValue("18210501021011000110"),
                                Amount = PathOrValue.CreatePath("./НалПУУменПер"),
                                Oktmo = PathOrValue.CreatePath(xPathForOktmoIn104900),
                            },

                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/УСН/СумНалПУ_СмНП",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreateValue("18210501021011000110"),
                                Amount = PathOrValue.CreatePath("./НалПУМин"),
                                Oktmo = PathOrValue.CreatePath(xPathForOktmoIn104900),
                            },
                    })
                },
                {105100, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // Same layout as 105300, with the СумНалПУ elements under ИмущНД.
                                GeneralMultipleElement = @"/Файл/Документ/ИмущНД/СумНалПУ",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {105600, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // Same attribute layout again, but the repeating element is СумПУ
                                // under ЗемНалНД.
                                GeneralMultipleElement = @"/Файл/Документ/ЗемНалНД/СумПУ",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {104600, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // GeneralKey.Kbk with a split layout: KBK is an attribute of the
                                // matched СумНалПУ element, while amount and ОКТМО both go through
                                // its СумПУ child. The child supplies the amount/ОКТМО pair and
                                // the parent supplies KBK.
                                GeneralMultipleElement = @"/Файл/Документ/ТрНалНД/СумНалПУ",
                                GeneralKey = GeneralKey.Kbk,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./СумПУ/@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./СумПУ/@ОКТМО"),
                            },
                    })
                },
                {105800, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // Both entries use GeneralKey.Kbk and fill the Oktmo slot from an
                                // attribute named ОКАТО, not ОКТМО. Documents under this key must
                                // therefore carry ОКАТО on СумНалПУ and СумАкцПУ for that slot to
                                // match. The second entry reads its amount from АкцПУ. Compare
                                // 105803 below, which reads ОКТМО on the same СумНалПУ element.
                                GeneralMultipleElement = @"/Файл/Документ/КНТМСЗ/СумНалПУ",
                                GeneralKey = GeneralKey.Kbk,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКАТО"),
                            },

                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/КНТМСЗ/СумАкцПУ",
                                GeneralKey = GeneralKey.Kbk,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@АкцПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКАТО"),
                            },
                    })
                },
                {103000, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // The element path ends at ЕСХН itself rather than at a row
                                // element beneath it. KBK is a fixed constant, and amount and
                                // ОКТМО are attributes of that node.
                                GeneralMultipleElement = @"/Файл/Документ/ЕСХН",
                                GeneralKey = GeneralKey.Kbk,
                                Kbk = PathOrValue.CreateValue("18210503010011000110"),
                                Amount = PathOrValue.CreatePath("./@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {103600, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // Same split layout as 104600: KBK on the ВоднНалог/СумНалПУ
                                // element, amount and ОКТМО from its СумПУ child.
                                GeneralMultipleElement = @"/Файл/Документ/ВоднНалог/СумНалПУ",
                                GeneralKey = GeneralKey.Kbk,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./СумПУ/@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./СумПУ/@ОКТМО"),
                            },
                    })
                },
                {102700, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // Here the element path already descends to СумПУ, so, unlike
                                // 104600 and 103600, all three values are plain attributes of the
                                // matched element.
                                GeneralMultipleElement = @"/Файл/Документ/НДПИ/СумНалПУ/СумПУ",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {104700, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // Plain attribute layout under ИгБизНД/СумНалПУ, with
                                // GeneralKey.No.
                                GeneralMultipleElement = @"/Файл/Документ/ИгБизНД/СумНалПУ",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {116200, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // GeneralKey.Oktmo with the opposite split to 104600: ОКТМО is an
                                // attribute of the matched СумНалПУ element, while KBK and amount
                                // both come from its СумНалПУКод child.
                                GeneralMultipleElement = @"/Файл/Документ/АкцАвтоНефт/СумНалПУ",
                                GeneralKey = GeneralKey.Oktmo,
                                Kbk = PathOrValue.CreatePath("./СумНалПУКод/@КБК"),
                                Amount = PathOrValue.CreatePath("./СумНалПУКод/@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {101300, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // The first two entries match the same СумНалПУ_МО elements and
                                // the same KBK child, differing only in amount attribute (НалПУ,
                                // АвансЗач). The third switches to the sibling СумАвУпл element
                                // with its СумАвУплКод child. The fourth matches the parent
                                // СумНалПУ one level higher, so its paths reach down through
                                // СумНалПУ_МО, and again into СумНалПУ_КБК for АкцизПУ, while
                                // ОКТМО stays on the parent. It is the only entry in the table
                                // with GeneralKey.Auto.
                                GeneralMultipleElement = @"/Файл/Документ/АкцСпиртАлк/СумНалПУ/СумНалПУ_МО",
                                GeneralKey = GeneralKey.Oktmo,
                                Kbk = PathOrValue.CreatePath("./СумНалПУКод/@КБК"),
                                Amount = PathOrValue.CreatePath("./СумНалПУКод/@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },

                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/АкцСпиртАлк/СумНалПУ/СумНалПУ_МО",
                                GeneralKey = GeneralKey.Oktmo,
                                Kbk = PathOrValue.CreatePath("./СумНалПУКод/@КБК"),
                                Amount = PathOrValue.CreatePath("./СумНалПУКод/@АвансЗач"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },

                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/АкцСпиртАлк/СумНалПУ/СумАвУпл",
                                GeneralKey = GeneralKey.Oktmo,
                                Kbk = PathOrValue.CreatePath("./СумАвУплКод/@КБК"),
                                Amount = PathOrValue.CreatePath("./СумАвУплКод/@АвансПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },

                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/АкцСпиртАлк/СумНалПУ",
                                GeneralKey = GeneralKey.Auto,
                                Kbk = PathOrValue.CreatePath("./СумНалПУ_МО/@КБК"),
                                Amount = PathOrValue.CreatePath("./СумНалПУ_МО/СумНалПУ_КБК/@АкцизПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {105900, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // Two entries cover the same СборУпл elements and KBK. One takes
                                // the amount from the element's own СумВзносРаз attribute, the
                                // other from СумВзносРег on its РегВзнос child.
                                GeneralMultipleElement = @"/Файл/Документ/РазрПолВБР/СборУпл",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@СумВзносРаз"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },

                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/РазрПолВБР/СборУпл",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./РегВзнос/@СумВзносРег"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },

                    })
                },
                {106000, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // Plain attribute layout with КолВБРСумПУ as the repeating
                                // element.
                                GeneralMultipleElement = @"/Файл/Документ/ВБРПрил/КолВБРСумПУ",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {102206, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // KBK and amount are coded attributes on the Таблица1 child, but
                                // ОКТМО is not beside them. ancestor::Документ climbs from each
                                // matched Раздел1.1продолжение element back to Документ, then goes
                                // down into Страница1/Раздел1.1/Таблица1. Every matched element
                                // therefore takes its ОКТМО from that other page. The element name
                                // contains a dot, which XML names allow, so paths must keep it
                                // verbatim.
                                GeneralMultipleElement = @"/Файл/Документ/Страница2/Раздел1.1продолжение",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./Таблица1/@П000110002000"),
                                Amount = PathOrValue.CreatePath("./Таблица1/@П000110003000"),
                                Oktmo = PathOrValue.CreatePath(@"ancestor::Документ/Страница1/Раздел1.1/Таблица1/@П000110001000"),
                            },
                    })
                },
                {101805, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // Coded attributes sit on each Таблица2 row. The amount uses the
                                // third code and ОКТМО the second, which is not the order of the
                                // slots above.
                                GeneralMultipleElement = @"/Файл/Документ/Страница1/Раздел1/Таблица2",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@П000010001000"),
                                Amount = PathOrValue.CreatePath(@"./@П000010003000"),
                                Oktmo = PathOrValue.CreatePath(@"./@П000010002000"),
                            },
                    })
                },
                {116001, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // Attribute layout with the amount in СборПУОбщ. 109304 below uses
                                // the same attributes under УтилСбор instead of УтилСборСМП.
                                GeneralMultipleElement = @"/Файл/Документ/УтилСборСМП/СумСборУпл",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@СборПУОбщ"),
                                Oktmo = PathOrValue.CreatePath(@"./@ОКТМО"),
                            },
                    })
                },
                {116600, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // Attribute layout whose amount is ОбщСумИсчисл on each
                                // НДСИно/СумНалПУ element.
                                GeneralMultipleElement = @"/Файл/Документ/НДСИно/СумНалПУ",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@ОбщСумИсчисл"),
                                Oktmo = PathOrValue.CreatePath(@"./@ОКТМО"),
                            },
                    })
                },
                {109304, new Paths(new List<PaymentOrderPaths> //ПОУ-налоги
                    {
                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/УтилСбор/СумСборУпл",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@СборПУОбщ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {102809, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // The 102810 entry below has the same paths, but the two lists are
                                // separate objects, so an edit to one does not reach the other.
                                // ОКТМО sits on the element, while KBK and amount come from
                                // СумНалПУКод.
                                GeneralMultipleElement = @"/Файл/Документ/ДохИнОрг/СумНалПУ",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./СумНалПУКод/@КБК"),
                                Amount = PathOrValue.CreatePath("./СумНалПУКод/@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {102810, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/ДохИнОрг/СумНалПУ",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreatePath("./СумНалПУКод/@КБК"),
                                Amount = PathOrValue.CreatePath("./СумНалПУКод/@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {105803, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // This matches the same СумНалПУ element as 105800 but reads
                                // ОКТМО, not ОКАТО. The other two entries use GeneralKey.Oktmo,
                                // with ОКТМО on the matched element and KBK and amount paired in a
                                // child (СумАкцПТПУ_КБК, СумАкцИсчКБК). XPath names must match the
                                // document character for character.
                                GeneralMultipleElement = @"/Файл/Документ/КНТМСЗ/СумНалПУ",
                                GeneralKey = GeneralKey.Kbk,
                                Kbk = PathOrValue.CreatePath("./@КБК"),
                                Amount = PathOrValue.CreatePath("./@НалПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },

                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/КНТМСЗ/СумАкцПТПУ",
                                GeneralKey = GeneralKey.Oktmo,
                                Kbk = PathOrValue.CreatePath("./СумАкцПТПУ_КБК/@КБК"),
                                Amount = PathOrValue.CreatePath("./СумАкцПТПУ_КБК/@АкцПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },

                        new PaymentOrderPaths
                            {
                                GeneralMultipleElement = @"/Файл/Документ/КНТМСЗ/СумАкцИсч",
                                GeneralKey = GeneralKey.Oktmo,
                                Kbk = PathOrValue.CreatePath("./СумАкцИсчКБК/@КБК"),
                                Amount = PathOrValue.CreatePath("./СумАкцИсчКБК/@АкцПУ"),
                                Oktmo = PathOrValue.CreatePath("./@ОКТМО"),
                            },
                    })
                },
                {111801, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // KBK is a fixed constant. Amount and ОКТМО come from two
                                // different children of each ОбТоргСбор element, РасчСумСбор and
                                // СведОбТорг, so a missing child leaves only that value's path
                                // matching nothing.
                                GeneralMultipleElement = @"/Файл/Документ/УчетТоргСбор/ОбТоргСбор",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreateValue("18210505010021000110"),
                                Amount = PathOrValue.CreatePath("./РасчСумСбор/@СумСборКв"),
                                Oktmo = PathOrValue.CreatePath("./СведОбТорг/@ОКТМО"),
                            },
                    })
                },
                                {1700202, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // This layout has a different document root and no @, so KBK and
                                // amount are child elements of each CP_OKATO_SUM. The predicate
                                // keeps only elements whose SUM_TYPE child equals 3; XPath
                                // compares the node to the number numerically, so "3", " 3 " and
                                // "03" all pass. ОКТМО comes from the OKATO child of the parent
                                // TOTAL_CALC via "..", so all sums under one TOTAL_CALC share it.
                                GeneralMultipleElement = @"/DATA_PACKET_NI/ORG_INFO/CALC_PAYMENT/TOTAL_CALC/CP_OKATO_SUM[./SUM_TYPE = 3]",
                                GeneralKey = GeneralKey.Oktmo,
                                Kbk = PathOrValue.CreatePath("./KBK"),
                                Amount = PathOrValue.CreatePath("./SUM_TOTAL"),
                                Oktmo = PathOrValue.CreatePath(@"../OKATO"),
                            },
                    })
                },
                                {1700701, new Paths(new List<PaymentOrderPaths>
                    {
                        new PaymentOrderPaths
                            {
                                // The amount is a computed expression, not a node: sum() adds
                                // every SUM_ECO under RPT_CALC_FACT and string() turns the total
                                // into text. No RPT_CALC_FACT rows gives "0", and any non-numeric
                                // SUM_ECO makes the result "NaN". KBK is fixed and Oktmo is
                                // CreateValue(null), so this form never supplies an ОКТМО from the
                                // document.
                                GeneralMultipleElement = @"/DATA_PACKET_NI/ORG_INFO/RPT_CALC_UTIL",
                                GeneralKey = GeneralKey.No,
                                Kbk = PathOrValue.CreateValue("04811208010016000120"),
                                Amount = PathOrValue.CreatePath(@"string(sum(./RPT_CALC_FACT/SUM_ECO))"),
                                Oktmo = PathOrValue.CreateValue(null),
                            },
                    })
                },
            };
        #endregion
    }
}
