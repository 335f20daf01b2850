using System.Collections.Generic;
using System.Reflection.Emit;
using System.Xml.Linq;
using Antlr4.Runtime.Misc;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path;
using Kontur.Forms.PropertiesCollector.Mechanics.Sugar;

namespace Kontur.Forms.PropertiesCollector.Mechanics
{
    /// <summary>
    /// Fluent builder; each With* call replaces the previous setting, and Build may be called
    /// repeatedly with the same settings.
    /// </summary>
    internal class DataProcessorBuilder
    {
        private readonly XDocument rulesXml;

        /// <summary>
        /// Defaults to zero when WithGfv is never called.
        /// </summary>
        private int gfv;
        /// <summary>
        /// The list passed to WithPlugins is kept by reference, so later changes to it reach
        /// processors built afterwards.
        /// </summary>
        private List<object> plugins = new List<object>();
        private CompilerSettings compilerSettings = new CompilerSettings(false);
        /// <summary>
        /// The default preprocessor has no inner-path support; use WithPreprocessing to change
        /// that.
        /// </summary>
        private ISugarPreprocessor preprocessor = SugarPreprocessorBuilder.Build();
        private IPathTokenizer tokenizer = new SlashPathTokenizer();

        internal DataProcessorBuilder(XDocument rulesXml)
        {
            this.rulesXml = rulesXml;
        }

        /// <summary>
        /// Создает новый экземпляр построителя.
        /// </summary>
        /// <param name="rulesXml">Дерево XML-документа, на основе которого будет строиться <see cref="DataProcessor"/>.</param>
        public static DataProcessorBuilder StartNew(XDocument rulesXml)
        {
            return new DataProcessorBuilder(rulesXml);
        }

        /// <summary>
        /// Добавляет настройки компиляции.
        /// </summary>
        /// <param name="checkFor35Compatibility">Включает проверку выражения на его исполнимость на версии .NET Framework 3.5.</param>
        public DataProcessorBuilder WithCompileSettings(bool checkFor35Compatibility)
        {
            compilerSettings = new CompilerSettings(checkFor35Compatibility);
            return this;
        }

        /// <summary>
        /// Устанавливает GFV, на основе которого можно получить приведенное к нему значение свойства (если это указано в правилах).
        /// </summary>
        /// <param name="gfv">GFV логических значений.</param>
        public DataProcessorBuilder WithGfv(int gfv)
        {
            this.gfv = gfv;
            return this;
        }

        /// <summary>
        /// Устанавливает препроцессор правил.
        /// </summary>
        /// <param name="preprocessor">Препроцессор, используемый для обработки правил.</param>
        public DataProcessorBuilder WithPreprocessing([NotNull] ISugarPreprocessor preprocessor)
        {
            this.preprocessor = preprocessor;
            return this;
        }

        /// <summary>
        /// Устанавливает используемые плагины.
        /// </summary>
        /// <param name="plugins">Плагины, которые будут использоваться при разборе источников.</param>
        public DataProcessorBuilder WithPlugins(List<object> plugins)
        {
            this.plugins = plugins;
            return this;
        }

        /// <summary>
        /// Устанавливает используемый токенизатор путей.
        /// </summary>
        /// <param name="tokenizer">Токенизатор, используемый для разбора путей.</param>
        public DataProcessorBuilder WithPathTokenizer(IPathTokenizer tokenizer)
        {
            this.tokenizer = tokenizer;
            return this;
        }

        /// <summary>
        /// Формирует экземпляр <see cref="DataProcessor"/> на основе заданных настроек.
        /// </summary>
        /// <param name="id">Идентификатор сборки.</param>
        public DataProcessor Build(string id)
        {
            // The id names the generated assembly; each call compiles the rules again.
            var xmlCollector = XmlPropertiesCollector.CreateInternal(rulesXml, preprocessor, tokenizer, compilerSettings, id);
            return new DataProcessor(xmlCollector, gfv, plugins);
        }

        /// <summary>
        /// Compiles into the caller's module instead of a new assembly, letting several rule sets
        /// share one module.
        /// </summary>
        public DataProcessor Build(ModuleBuilder module)
        {
            var xmlCollector = XmlPropertiesCollector.CreateInternal(rulesXml, preprocessor, tokenizer, compilerSettings, module);
            return new DataProcessor(xmlCollector, gfv, plugins);
        }
    }
}
