/*
 * Computes a fixed set of file and directory paths in a resource tree rooted at the CementPath
 * given to the constructor, and expands {name} placeholders in path strings using those paths.
 * Each path property is built by GetPath, usually from another property plus literal or constant
 * parts, so paths form chains: FormsKit feeds the mapper, editor, builder and RosStat paths, and
 * HighlanderFarm feeds the test data paths. The constructor evaluates most of these properties
 * once into a name-to-path dictionary. ApplyPathSubstitutions later looks tokens up there and
 * makes the stored value absolute. IsUnderCementPath lets GetPath avoid putting CementPath in
 * front twice when a part is already a path built from it.
 */
namespace Kontur.Forms.Core.Resources
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    using static WellKnownResourceDirectories;

    /// <summary>
    /// Builds resource paths under CementPath and expands {token} placeholders in configured paths.
    /// </summary>
    public class PathsService
    {
        /// <summary>
        /// Maps a token name to the path string GetPath produced at construction time, which may
        /// still be relative. CementPath is get-only, so the stored values always match what the
        /// properties would return now. Only ApplyPathSubstitutions reads this field.
        /// </summary>
        private readonly IReadOnlyDictionary<string, string> pathSubstitutions;

        /// <summary>
        /// The argument is not checked. Every property used as a dictionary value is evaluated
        /// here, together with the chain of properties it builds on.
        /// </summary>
        public PathsService(string cementPath)
        {
            this.CementPath = cementPath;
            // Built once in the constructor, so CementPath must be set before this line; the keys
            // are the token names accepted by ApplyPathSubstitutions, and duplicate keys would
            // throw ArgumentException.
            this.pathSubstitutions =
                new Dictionary<string, string>
                    {
                        { "formsKit", this.FormsKit },
                        { "hlFarm", this.HighlanderFarm },
                        { "hlFarmForms", this.HighlanderFarmForms },
                        { "hlFarmModifiedTemplates", this.HighlanderFarmModifiedTemplates },
                        { "actualProjectTemplates", this.ActualProjectTemplates },
                        { "formsResources", this.FormsResources },
                        { "classResources", this.ClassResources },
                        { "classEditorConfig", this.ClassEditorConfig },
                        { "formsBannerResources", this.FormsBannerResources },
                        { "classBannerResources", this.ClassBannerResources },
                        { "classBannerEditorConfig", this.ClassBannerEditorConfig },

                        { "sprinterTemplates", this.SprinterTemplates },

                        { "hlResources", this.HighlanderResources },
                        { "classEditorConfigFolder", this.ClassEditorConfigFolder },
                        { "classEditorActions", this.ClassEditorActions },
                        { "splitterSettings", this.SplitterSettings },

                        { "hlDictionaries", this.HighlanderDictionaries },
                        { "hlHtmlPatterns", this.HighlanderHtmlPatterns },
                        { "hlAliases", this.HighlanderAliases },
                        { "hlDescriptions", this.HighlanderDescriptions },
                        { "hlConverters", this.HighlanderConverters },
                        { "hlPatcher", this.HighlanderPatcher },

                        { "flashPropsResources", this.FlashPropsResources },

                        { "candyResources", this.CandyResources },
                        { "candyResourcesScripts", this.CandyResourcesScripts },
                        { "candyResourcesStyles", this.CandyResourcesStyles },
                        { "candyResourcesConverters", this.CandyResourcesConverters },
                        { "candyResourcesPresentations", this.CandyResourcesPresentations },
                        { "candyResourcesSchemas", this.CandyResourcesSchemas },

                        { "candyFarm", this.CandyFarm },
                        { "candyFarmForms", this.CandyFarmForms },

                        { "candyRpnFarm", this.CandyRpnFarm },
                        { "candyRpnFarmForms", this.CandyRpnFarmForms },

                        { "crosschecksResources", this.CrosschecksResources },

                        { "picklistResources", this.PicklistResources },

                        { "keskull", this.Keskull },

                        { "interdocResources", this.InterdocResources },
                        { "interdocResourcesTransfers", this.InterdocResourcesTransfers },
                        { "interdocResourcesTransfersRules", this.InterdocResourcesTransfersRules },

                        { "dictConfig", this.DictConfig },
                        { "rosstatValidator", this.RosstatValidator },
                        { "mappingTestsV2BaseConfig", this.MappingTestsV2BaseConfig },
                        { "mappingTestsV2Configs", this.MappingTestsV2Configs },

                        { "testData", this.TestData },
                        { "testDataFuf", this.TestDataFuf },
                        { "testDataInner", this.TestDataInner },
                        { "testDataEditor", this.TestDataEditor },
                        { "testDataPatching", this.TestDataPatching },
                        { "testDataInterdocCheck", this.TestDataInterdocCheck },
                        { "testDataInterdocCheckTypes", this.TestDataInterdocCheckTypes },
                        { "testDataInterdocTransfer", this.TestDataInterdocTransfer },
                        { "testDataInterdocTransferTypes", this.TestDataInterdocTransferTypes },
                        { "testDataPrintFuf", this.TestDataPrintFuf },

                        { "collectorPatternsXml", this.CollectorPatternsXml },

                        { "fufConvertersMeta", this.FufConvertersMeta },
                        { "innerConvertersMeta", this.InnerConvertersMeta },
                        { "subversionConvertersMeta", this.SubversionConvertersMeta },

                        { "resourceBuilderItems", this.ResourceBuilderItems },
                        { "hlResourceBuilderConfig", this.HLResourceBuilderConfig },

                        { "fnsFastResourceBuilderConfig", this.FNSFastResourceBuilderConfig },

                        { "fnsCandyResourceBuilderConfig", this.FNSCandyResourceBuilderConfig },
                        { "rosstatResourceBuilderConfig", this.RosstatResourceBuilderConfig },
                        { "jobForms", this.JobForms },

                        { "jobConfig", this.JobConfig },
                        { "rosstatConsoleExe", this.RosstatConsoleExe },
                    };
        }

        /// <summary>
        /// Root of every path here; GetPath puts it first, so any rooted later part makes
        /// Path.Combine drop it.
        /// </summary>
        public string CementPath { get; }

        /// <summary>
        /// "forms" does not start with CementPath, so GetPath puts CementPath in front: for
        /// CementPath C:\cement this gives C:\cement\forms\forms.kit.
        /// </summary>
        public string FormsKit => this.GetPath("forms", "forms.kit");

        /// <summary>
        /// Resolves to CementPath/extern.forms, the base for most repository parts below.
        /// </summary>
        public string ExternForms => this.GetPath(WellKnownResourceDirectories.ExternForms);

        /// <summary>
        /// ExternForms already starts with CementPath plus a separator, so GetPath skips the root
        /// and combines only ExternForms and the constant part. This avoids
        /// C:\cement\C:\cement\extern.forms-style doubling.
        /// </summary>
        public string HighlanderFarm => this.GetPath(this.ExternForms, WellKnownResourcePartDirectories.ExternForms.HighlanderFarm);

        public string HighlanderFarmForms => this.GetPath(this.HighlanderFarm, "Forms");

        public string HighlanderFarmModifiedTemplates =>
            this.GetPath(this.HighlanderFarm, "FormsTemplates", "RosStat", "Modified");

        /// <summary>
        /// Private members are still reachable as tokens through pathSubstitutions.
        /// </summary>
        private string ActualProjectTemplates => this.GetPath(
            this.FormsKit,
            "FormsMapper",
            "Mapping.Common",
            "MapperTemplates");

        /// <summary>
        /// It is private, yet it is the parent of ClassResources and ClassEditorConfig and also the
        /// formsResources token.
        /// </summary>
        private string FormsResources => this.GetPath(this.ExternForms, WellKnownResourcePartDirectories.ExternForms.FormsResources);

        public string ClassResources => this.GetPath(
            this.FormsResources,
            "FormsClassification",
            "ClassificationResources");

        /// <summary>
        /// This is a config.xml file sitting directly in FormsResources, not inside the
        /// ClassificationResources folder. DictConfig, ClassBannerEditorConfig and
        /// HLResourceBuilderConfig are other files with the same name in different folders.
        /// </summary>
        public string ClassEditorConfig => this.GetPath(this.FormsResources, "config.xml");

        /// <summary>
        /// The banner paths mirror the non-banner ones one-for-one, differing only in the root part
        /// under ExternForms.
        /// </summary>
        private string FormsBannerResources => this.GetPath(this.ExternForms, WellKnownResourcePartDirectories.ExternForms.FormsBannerResources);

        public string ClassBannerResources => this.GetPath(
            this.FormsBannerResources,
            "FormsClassification",
            "ClassificationResources");

        public string ClassBannerEditorConfig => this.GetPath(this.FormsBannerResources, "config.xml");

        /// <summary>
        /// Neither time-blocks path is in pathSubstitutions, so they are reachable only through
        /// these properties and never as a token. The same holds for ExternForms and CementPath.
        /// </summary>
        public string TimeBlockConfig => this.GetPath(this.ClassResources, "time-blocks.xml");

        public string TimeBlockBannerConfig => this.GetPath(this.ClassBannerResources, "time-blocks.xml");

        public string SprinterTemplates => this.GetPath(this.ExternForms, WellKnownResourcePartDirectories.ExternForms.SprinterTemplates);

        /// <summary>
        /// The parent of the Dictionaries, HtmlPatterns, Descriptions, Converters and Patcher paths
        /// below.
        /// </summary>
        private string HighlanderResources => this.GetPath(this.ExternForms, WellKnownResourcePartDirectories.ExternForms.HighlanderResources);

        /// <summary>
        /// This is a folder under FormsKit and is unrelated to the ClassEditorConfig file under
        /// FormsResources, despite the similar name.
        /// </summary>
        private string ClassEditorConfigFolder =>
            this.GetPath(this.FormsKit, "Classification", "ClassificationEditor", "Config");

        private string ClassEditorActions => this.GetPath(this.ClassEditorConfigFolder, "Actions");

        private string SplitterSettings => this.GetPath(this.ClassEditorConfigFolder, "splitterSettings.xml");

        private string HighlanderDictionaries => this.GetPath(this.HighlanderResources, "Dictionaries");

        private string HighlanderHtmlPatterns => this.GetPath(this.HighlanderResources, "HtmlPatterns");

        /// <summary>
        /// It is built on HighlanderDictionaries, so the file lies at
        /// HighlanderResources/Dictionaries/aliases.xml.
        /// </summary>
        private string HighlanderAliases => this.GetPath(this.HighlanderDictionaries, "aliases.xml");

        private string HighlanderDescriptions => this.GetPath(this.HighlanderResources, "Descriptions");

        private string HighlanderConverters => this.GetPath(this.HighlanderResources, "Converters");

        private string HighlanderPatcher => this.GetPath(this.HighlanderResources, "Patcher");

        private string FlashPropsResources => this.GetPath(this.ExternForms, WellKnownResourcePartDirectories.ExternForms.FlashPropsResources);

        public string CandyResources => this.GetPath(this.ExternForms, WellKnownResourcePartDirectories.ExternForms.CandyResources);

        /// <summary>
        /// The trailing empty part adds a final separator, e.g.
        /// CementPath/extern.forms/candy.resources/public/scripts/.
        /// </summary>
        private string CandyResourcesScripts => this.GetPath(this.CandyResources, "public", "scripts", string.Empty);

        private string CandyResourcesStyles => this.GetPath(this.CandyResources, "public", "styles", string.Empty);

        /// <summary>
        /// Among the candy paths, only scripts, styles and converters end with a separator.
        /// Presentations and schemas below do not.
        /// </summary>
        private string CandyResourcesConverters => this.GetPath(this.CandyResources, "converters", string.Empty);

        private string CandyResourcesPresentations => this.GetPath(this.CandyResources, "presentations");

        private string CandyResourcesSchemas => this.GetPath(this.CandyResources, "schemas");

        public string CandyFarm => this.GetPath(this.ExternForms, WellKnownResourcePartDirectories.ExternForms.CandyFarm);

        public string CandyFarmForms => this.GetPath(this.CandyFarm, "forms");

        /// <summary>
        /// Uses the RpnForms directory name constant directly, giving
        /// CementPath/rpn.forms/candy.rpn.farm rather than a path under extern.forms.
        /// </summary>
        public string CandyRpnFarm => this.GetPath(RpnForms, "candy.rpn.farm");

        /// <summary>
        /// It inherits the rpn.forms base from CandyRpnFarm, so it lies outside ExternForms as
        /// well.
        /// </summary>
        private string CandyRpnFarmForms => this.GetPath(this.CandyRpnFarm, "forms");

        private string CrosschecksResources => this.GetPath(this.ExternForms, "crosschecks.resources");

        /// <summary>
        /// Three parts after the root, e.g.
        /// CementPath/extern.forms/picklistapi.resources/Picklists.
        /// </summary>
        public string PicklistResources => this.GetPath(this.ExternForms, WellKnownResourcePartDirectories.ExternForms.PicklistApiResources, "Picklists");

        /// <summary>
        /// It sits directly under CementPath, beside extern.forms rather than inside it.
        /// </summary>
        private string Keskull => this.GetPath("keskull");

        private string InterdocResources => this.GetPath(this.ExternForms, "interdoc.resources");

        /// <summary>
        /// The transfers path chains to form ExternForms/interdoc.resources/transfers/Rules.
        /// </summary>
        private string InterdocResourcesTransfers => this.GetPath(this.InterdocResources, "transfers");

        private string InterdocResourcesTransfersRules => this.GetPath(this.InterdocResourcesTransfers, "Rules");

        private string DictConfig => this.GetPath(this.HighlanderFarm, "config.xml");

        private string RosstatValidator => this.GetPath(this.FormsKit, "RosStat", "RosstatValidator");

        /// <summary>
        /// The BaseConfig.xml file lies inside the folder given by MappingTestsV2Configs; both
        /// repeat the same four leading parts.
        /// </summary>
        private string MappingTestsV2BaseConfig => this.GetPath(
            this.FormsKit,
            "FormsMapper",
            "MappingTestsV2",
            "Configs",
            "BaseConfig.xml");

        private string MappingTestsV2Configs => this.GetPath(this.FormsKit, "FormsMapper", "MappingTestsV2", "Configs");

        /// <summary>
        /// The root of every TestData path below, all single folders directly under
        /// HighlanderFarm/TestData.
        /// </summary>
        public string TestData => this.GetPath(this.HighlanderFarm, "TestData");

        public string TestDataFuf => this.GetPath(this.TestData, "Fuf");

        public string TestDataInner => this.GetPath(this.TestData, "InnerData");

        private string TestDataEditor => this.GetPath(this.TestData, "EditorData");

        private string TestDataPatching => this.GetPath(this.TestData, "PatchingData");

        private string TestDataInterdocCheck => this.GetPath(this.TestData, "InterdocCheck");

        private string TestDataInterdocCheckTypes => this.GetPath(this.TestData, "InterdocCheckTypes");

        private string TestDataInterdocTransfer => this.GetPath(this.TestData, "InterdocTransfer");

        private string TestDataInterdocTransferTypes => this.GetPath(this.TestData, "InterdocTransferTypes");

        public string TestDataPrintFuf => this.GetPath(this.TestData, "PrintFufTestData");

        public string CollectorPatternsXml => this.GetPath(this.HighlanderFarm, "CollectorPatterns.xml");

        /// <summary>
        /// The three converter metadata files sit side by side in HighlanderResources/Converters
        /// and differ only in file name.
        /// </summary>
        public string FufConvertersMeta => this.GetPath(this.HighlanderConverters, "converters.fuf.xml");

        public string InnerConvertersMeta => this.GetPath(this.HighlanderConverters, "converters.inner.xml");

        public string SubversionConvertersMeta =>
            this.GetPath(this.HighlanderConverters, "converters.subversion.xml");

        /// <summary>
        /// ResourceBuilderItems and the four builder configs share
        /// FormsKit/Utilities/ResourcesBuilder. The configs are files in its Config subfolder.
        /// </summary>
        private string ResourceBuilderItems => this.GetPath(
            this.FormsKit,
            "Utilities",
            "ResourcesBuilder",
            "ResourceBuilderItems");

        private string HLResourceBuilderConfig => this.GetPath(
            this.FormsKit,
            "Utilities",
            "ResourcesBuilder",
            "Config",
            "config.xml");

        private string FNSFastResourceBuilderConfig => this.GetPath(
            this.FormsKit,
            "Utilities",
            "ResourcesBuilder",
            "Config",
            "configFnsFast.xml");

        private string FNSCandyResourceBuilderConfig => this.GetPath(
            this.FormsKit,
            "Utilities",
            "ResourcesBuilder",
            "Config",
            "configFnsCandy.xml");

        private string RosstatResourceBuilderConfig => this.GetPath(
            this.FormsKit,
            "Utilities",
            "ResourcesBuilder",
            "Config",
            "configRosstat.xml");

        public string JobForms => this.GetPath(this.HighlanderFarm, "Job.xml");

        /// <summary>
        /// The path names RosStat twice in a row: FormsKit/RosStat/RosStat/Config/JobConfig.xml.
        /// </summary>
        private string JobConfig =>
            this.GetPath(this.FormsKit, "RosStat", "RosStat", "Config", "JobConfig.xml");

        /// <summary>
        /// It points at the executable file itself inside the bin folder, not at its directory.
        /// </summary>
        private string RosstatConsoleExe =>
            this.GetPath(this.FormsKit, "RosStat", "RosstatConsole", "bin", "RosstatConsole.exe");

        /// <summary>
        /// Returns this same instance, not a copy.
        /// </summary>
        public PathsService Content => this;

        /// <summary>
        /// Replaces each {name} with the full path for a known token, {gfv} with the gfv argument,
        /// and any other {name} with the bare name without braces.
        /// </summary>
        public string ApplyPathSubstitutions(string path, string gfv)
        {
            // If the path holds no brace pair, no match runs and the input is returned unchanged.
            // A null path makes Regex.Matches throw ArgumentNullException.
            var substitutedPath = path;
            // Matches braces with no nested braces inside, so "{a{b}}" yields only "{b}"; "{}"
            // matches with an empty key.
            var regex = new Regex(@"\{(?<token>[^{}]*)\}");
            // Matches come from the original path, while replacements go into substitutedPath, so
            // text inserted by an earlier replacement is never rescanned.
            foreach (Match match in regex.Matches(path))
            {
                // The match includes the braces and the group holds only the inner text. For
                // "{hlFarm}", token is "{hlFarm}" and tokenKey is "hlFarm".
                var token = match.Value;
                var tokenKey = match.Groups["token"].Value;
                // The lookup uses the dictionary's default comparer, so it is case-sensitive:
                // "{HLFARM}" is not found and becomes "HLFARM". For "{hlFarm}/x/{gfv}/{abc}" with
                // gfv "v1", the result is the full HighlanderFarm path, then "/x/v1/abc".
                if (this.pathSubstitutions.ContainsKey(tokenKey))
                {
                    // Path.GetFullPath turns a relative CementPath into an absolute one against
                    // the current directory; Replace changes every occurrence of the token, so
                    // repeats cost nothing more.
                    substitutedPath = substitutedPath.Replace(token, Path.GetFullPath(this.pathSubstitutions[tokenKey]));
                }
                else
                {
                    // A key in pathSubstitutions wins over the gfv check, so gfv must stay out of
                    // the dictionary for the argument to be used.
                    substitutedPath = substitutedPath.Replace(token, tokenKey == "gfv" ? gfv : tokenKey);
                }
            }

            // A null gfv makes string.Replace remove "{gfv}" entirely, since Replace treats a null
            // new value as empty.
            return substitutedPath;
        }

        #pragma warning disable SA1120
        /// <summary>
        /// Joins CementPath with the parts in order, unless the first part already lies under
        /// CementPath; a null part makes Path.Combine throw ArgumentNullException.
        /// </summary>
        private string GetPath(params string[] relativePathParts) =>
            Path.Combine(new[] { this.CementPath }
                .Skip(relativePathParts.Length > 0 && this.IsUnderCementPath(relativePathParts[0]) ? 1 : 0)
                .Concat(relativePathParts).ToArray());
        #pragma warning restore SA1120

        /// <summary>
        /// Path.Combine(CementPath, "x") inserts a separator only when CementPath lacks a trailing
        /// one. Dropping the final "x" therefore yields CementPath followed by exactly one
        /// separator either way. For C:\cement the prefix is C:\cement\, so C:\cement\extern.forms
        /// matches while C:\cementOther and forms do not.
        /// </summary>
        private bool IsUnderCementPath(string part)
        {
            var marker = Path.Combine(this.CementPath, "x");
            // The ordinal comparison means a part whose case or separator style differs from
            // CementPath does not count as under it. GetPath then puts CementPath in front of it,
            // and Path.Combine keeps CementPath unless that part is rooted.
            return part != null && part.StartsWith(marker.Substring(0, marker.Length - 1), StringComparison.Ordinal);
        }
    }
}
