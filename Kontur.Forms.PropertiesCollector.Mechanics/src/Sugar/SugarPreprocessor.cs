/*
 * Rewrites a rules document by running a list of modifiers over a deep copy of it, one modifier
 * after another in list order. The input XDocument is left unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar
{
    internal class SugarPreprocessor : ISugarPreprocessor
    {
        private readonly IList<IModifier> modifiers;

        public SugarPreprocessor(IList<IModifier> modifiers)
        {
            this.modifiers = modifiers;
        }

        public XDocument Preprocess(XDocument document)
        {
            var preprocessedDocument = new XDocument(document);
            var root = preprocessedDocument.Root;

            foreach (var modifier in modifiers)
            {
                // Descendants are re-read for each modifier, so it sees nodes added by earlier
                // ones. ToList takes a snapshot, so Modify can change the tree during the loop.
                var nodesToProcess = preprocessedDocument.Descendants().ToList();
                var modifyNodes = nodesToProcess.Where(x => modifier.IsSuitable(x));

                foreach (var modifyNode in modifyNodes)
                    modifier.Modify(root, modifyNode);
            }

            return preprocessedDocument;
        }
    }
}
