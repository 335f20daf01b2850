using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using System.Xml;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Common;
using Kontur.Forms.PropertiesCollector.Common.Interoperability;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path;
using Kontur.Forms.PropertiesCollector.Mechanics.Sugar;
using Kontur.Forms.PropertiesCollector.Mechanics.Union;

namespace Kontur.Forms.PropertiesCollector.Mechanics
{
    /// <summary>
    /// Класс, с помощью которого возможно получить набор свойств, собранных из переданного XML-документа.
    /// </summary>
    public class XmlPropertiesCollector
    {
        private static readonly CompilerSettings defaultCompilerSettings = new CompilerSettings(false);

        /// <summary>
        /// Фабрика дерева вычислений.
        /// Дерево представляет собой структуру для вычисления исходных значений, вычисления и проверки их на основе правил
        /// с целью присвоения исходному набору значений и их вычисленным метаданным (таким как признак корректности,
        /// местоположения и прочим метаданным).
        /// </summary>
        private readonly GetResult<ITreeNode> treeNodeFactory;

        public XmlPropertiesCollector(GetResult<ITreeNode> treeNodeFactory)
        {
            this.treeNodeFactory = treeNodeFactory;
        }

        /// <summary>
        /// Собирает свойства с документа, ссылающегося на указанный поток.
        /// </summary>
        /// <param name="documentReader">Ридер документа, свойства которого необходимо собрать.</param>
        /// <param name="plugins">Плагины, которые будут использоваться при разборе источников.</param>
        /// <param name="scenario">Сценарий.</param>
        /// <param name="gfv">GFV, в котором необходимо обработать свойства.</param>
        /// <param name="additionalDocumentReaders">Дополнительные документы для обработки.</param>
        public IEnumerable<IProperty> GetProperties(XmlReader documentReader, IEnumerable<object> plugins = null, string scenario = "default", int? gfv = null,
            List<XmlReader> additionalDocumentReaders=null)
        {
            // A fresh tree is built on every call, so state does not carry over between documents.
            var treeNode = GetTreeNode(plugins, scenario, gfv);

            // The main document is always first; additional documents follow in the order given.
            var readers = new List<XmlReader> {documentReader};
            if (additionalDocumentReaders!=null)
                readers.AddRange(additionalDocumentReaders);

            return treeNode.CollectPropertiesFrom(readers);
        }

        private ITreeNode GetTreeNode(IEnumerable<object> plugins, string scenario, int? gfv)
        {
            // A null plugin sequence is treated as no plugins.
            var pluginList = plugins?.ToList();
            if (pluginList == null)
            {
                pluginList = new List<object>();
            }
            var provider = new PluginInstanceProvider(pluginList);

            // A null GFV becomes zero, the same default DataProcessor uses.
            var globalContainer = new GlobalContainer(gfv ?? 0);
            var treeNode = treeNodeFactory(provider, globalContainer, scenario);

            return treeNode;
        }

        /// <summary>
        /// Конструирует экземпляр класса <see cref="XmlPropertiesCollector" /> на основе заданных правил.
        /// </summary>
        /// <param name="rules">Корневой узел документа с правилами.</param>
        /// <param name="compilerSettings">Настройки, с которыми будет производиться компиляция правил в исполняемый код.</param>
        /// <param name="assemblyId">Id для идентификации сборки.</param>
        public static XmlPropertiesCollector Create(XDocument rules,
            CompilerSettings compilerSettings = null, string assemblyId = null)
        {
            // Default settings leave the 3.5 compatibility check off.
            compilerSettings = compilerSettings ?? defaultCompilerSettings;

            // A random id gives each compilation a distinct assembly name, so repeated Create
            // calls do not collide.
            assemblyId = assemblyId ?? Guid.NewGuid().ToString();

            // Uses the default preprocessor, without inner-path support; CreateInternal accepts a
            // custom one.
            var parser = PropertySetParserBuilder.Build();
            var propertySet = parser.Parse(rules);

            var compiler = Compiler.Create();
            var treeNodeFactory = compiler.Compile(assemblyId, propertySet, compilerSettings);
            return new XmlPropertiesCollector(treeNodeFactory);
        }

        /// <summary>
        /// Конструирует экземпляр класса <see cref="XmlPropertiesCollector" /> на основе множества правил.
        /// </summary>
        /// <param name="rules">Корневой узел документов с правилами.</param>
        /// <param name="compilerSettings">Настройки, с которыми будет производиться компиляция правил в исполняемый код.</param>
        /// <param name="assemblyId">Id для идентификации сборки.</param>
        public static XmlPropertiesCollector Create(IEnumerable<NamedDocument> rules,
            CompilerSettings compilerSettings = null, string assemblyId = null)
        {
            // Documents are merged into one before parsing, so rules from all of them are compiled
            // together.
            var bundle = Unitor.Unit(rules);
            return Create(bundle, compilerSettings, assemblyId);
        }
        
        /// <summary>
        /// Unlike Create, the id is required here, with no generated fallback.
        /// </summary>
        internal static XmlPropertiesCollector CreateInternal(XDocument rulesXml, ISugarPreprocessor preprocessor,
            IPathTokenizer tokenizer, CompilerSettings compilerSettings, string id)
        {
            var propertySet = GetPropertySet(rulesXml, preprocessor);

            // The tokenizer chosen on the builder decides how rule paths are split.
            var compiler = Compiler.CreateWithTokenizer(tokenizer);
            var treeNodeFactory = compiler.Compile(id, propertySet, compilerSettings);

            return new XmlPropertiesCollector(treeNodeFactory);
        }

        internal static XmlPropertiesCollector CreateInternal(XDocument rulesXml, ISugarPreprocessor preprocessor, IPathTokenizer tokenizer,
            CompilerSettings compilerSettings, ModuleBuilder module)
        {
            var propertySet = GetPropertySet(rulesXml, preprocessor);

            var compiler = Compiler.CreateWithTokenizer(tokenizer);
            var treeNodeFactory = compiler.Compile(module, propertySet, compilerSettings);
            return new XmlPropertiesCollector(treeNodeFactory);
        }

        private static IPropertySet GetPropertySet(XDocument rulesXml, ISugarPreprocessor preprocessor)
        {
            var parser = PropertySetParserBuilder.BuildInternal(preprocessor);
            var propertySet = parser.Parse(rulesXml);

            return propertySet;
        }

        /// <summary>
        /// Always uses GFV zero; the GFV set on the builder is not applied here.
        /// </summary>
        internal ITreeNode GetTreeNode(List<object> plugins, string scenario)
        {
            return treeNodeFactory(new PluginInstanceProvider(plugins), new GlobalContainer(0), scenario);
        }
    }
}
