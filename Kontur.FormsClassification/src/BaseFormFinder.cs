/*
 * Common base for form finders: the constructor reads every property from the file reader once,
 * and FindAllForms keeps only forms whose "resolving:readers" list maps to this reader's type
 * before handing them to the subclass's FindAmongAllowed.
 */
using System.Collections.Generic;
using System.Linq;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Resolver.FileReaders;
using Kontur.FormsClassification.Setup;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification
{
    internal abstract class BaseFormFinder<TProperties> : IFormFinder
    {
        protected readonly ILog log;
        protected readonly IClassificationSettings settings;

        protected BaseFormFinder(BaseFileReader<TProperties> fileReader, IClassificationSettings settings, ILog log)
        {
            this.FileReader = fileReader;
            this.settings = settings;
            this.log = log;

            // Eager read: the reader consumes its input here, before any search is made.
            Properties = fileReader.ReadAllProperties();
        }

        public TProperties Properties { get; }

        public BaseFileReader<TProperties> FileReader { get; }

        public IList<Form> FindAllForms(Dictionary<int, Form> formsDict)
        {
            var allowedForms = formsDict
                .Where(f => CheckUseFormFinder(f.Value))
                .ToDictionary(pair => pair.Key, pair => pair.Value);

            return FindAmongAllowed(allowedForms);
        }

        public abstract int PropertiesCount { get; }

        public abstract IList<Form> FindAmongAllowed(Dictionary<int, Form> formsDict);

        public IFileReaderInfo GetUsedReaderInfo() =>  FileReader;

        private bool CheckUseFormFinder(Form form)
        {
            // The list is comma-separated; a form without it gives an empty array. This indexer
            // read can run the form's queued lazy loaders.
            var appliableReadersTypes = form.Properties["resolving:readers"]?.Split(',') ?? new string[0];
            return ReadersMapping.GetAllPossibleReadersNames(appliableReadersTypes).Contains(GetUsedReaderInfo().ReaderType);
        }
    }
}
