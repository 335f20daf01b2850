/*
 * Wires an ANTLR input stream, the generated path lexer and a token stream into a new parser for
 * one path string.
 */
using Antlr4.Runtime;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar
{
    internal class AntlrParserBuilder
    {
        public static PathGrammarParser Build(string path)
        {
            var inputStream = new AntlrInputStream(path);
            var lexer = new PathGrammarLexer(inputStream);
            var tokenStream = new CommonTokenStream(lexer);
            return new PathGrammarParser(tokenStream);
        }
    }
}
