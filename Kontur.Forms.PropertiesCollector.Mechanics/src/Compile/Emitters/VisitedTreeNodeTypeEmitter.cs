/*
 * Builds a runtime type named "<namespacePrefix>.VisitedNodes" that has one public bool field per
 * distinct element-path prefix found in the used paths. Each path is tokenized, cut at its first
 * token that is not an ElementToken, and expanded into all of its prefixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
    internal class VisitedTreeNodeTypeEmitter : IVisitedTreeNodeTypeEmitter
    {
        private readonly IPathTokenizer tokenizer;

        public VisitedTreeNodeTypeEmitter(IPathTokenizer tokenizer)
        {
            this.tokenizer = tokenizer;
        }

        public Type Emit(ModuleBuilder module, IEnumerable<string> usedPaths, string namespacePrefix)
        {
            var typeBuilder = module.DefineType(namespacePrefix + ".VisitedNodes");
            // For a path whose tokens are elements a, b and then a non-element, the fields are
            // "/a" and "/a/b". Distinct keeps a prefix shared by several paths from being defined
            // twice.
            var visitedFields = usedPaths
                .Select(path => tokenizer.Tokenize(path))
                .Select(tokens => tokens.TakeWhile(t => t is ElementToken))
                .SelectMany(tokens => GetAllPrefixes(tokens))
                .Distinct();
            // With no used paths, the type has no fields.
            foreach (var field in visitedFields)
                typeBuilder.DefineField(field, typeof(bool), FieldAttributes.Public);

            return typeBuilder.CreateType();
        }

        private static IEnumerable<string> GetAllPrefixes(IEnumerable<Token> tokens)
        {
            // The assignment inside yield return accumulates the path, so each yielded value
            // extends the previous one by "/" plus the token value.
            var path = "";
            foreach (var token in tokens)
                yield return path = path + "/" + token.Value;
        }
    }
}
