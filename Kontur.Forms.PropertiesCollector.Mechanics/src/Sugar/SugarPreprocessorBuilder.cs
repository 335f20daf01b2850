/*
 * Provides ready-made SugarPreprocessor instances. Build uses the default modifier list.
 * BuildWithSupportInnerPath appends the inner-path modifier after the defaults, and also the
 * multiple-root modifier when multipleRoot is true. Because modifiers run in list order, these
 * extra ones always run after every default.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers;
using Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Templates;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar
{
    internal static class SugarPreprocessorBuilder
    {
        /// <summary>
        /// A single array shared by every preprocessor that Build returns. Order matters because
        /// each modifier works on the document left by the previous one, so
        /// TemplateParametersModifier and TemplateModifier run before all the rest.
        /// </summary>
        private static IList<IModifier> DefaultModifiers { get; } = new IModifier[]
        {
            new TemplateParametersModifier(),
            new TemplateModifier(),
            new RawPropertyModifier(),
            new OverrideModifier(),
            new FunctionCallModifier(),
            new ClassifyPropertyModifier(),
            new ClassificationCallModifier(),
            new RegexCallModifier(),
            new CallModifier(),
            new MatchModifier(),
            new GetModifier(),
            new RawVarModifier(),
            new ScenarioModifier(),
        };

        public static SugarPreprocessor Build() => new SugarPreprocessor(DefaultModifiers);

        public static SugarPreprocessor BuildWithSupportInnerPath(bool multipleRoot = false)
        {
            var innerPathModifiers = multipleRoot
                ? new IModifier[]
                {
                    new InnerPathSupportModifier(),
                    new MultipleRootModifer()
                }
                : new IModifier[]
                {
                    new InnerPathSupportModifier(),
                };

            // Concat builds a new array, so the shared default list is never changed.
            var modifiersWithInnerPath = DefaultModifiers.Concat(innerPathModifiers).ToArray();
            return new SugarPreprocessor(modifiersWithInnerPath);
        }
    }
}
