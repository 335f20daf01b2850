/*
 * Declares a tokenizer that splits a non-null path string into a non-null list of Token.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path
{
  internal interface IPathTokenizer
  {
    [NotNull]
    List<Token> Tokenize([NotNull] string path);
  }
}
