/*
 * Turns line-oriented text into tokens: each non-empty line is matched against a regex with name
 * and value groups, and every capture of the value group becomes one token carrying the line's
 * name. Lines equal to a delimiter yield ending tokens, and lines the regex rejects yield error
 * tokens. Malformed line ends also yield error tokens instead of exceptions. The current match and
 * capture index persist between NextToken calls, so one line may be returned over several calls.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace TelnoVik.GARLENOR.DOM
{
	public class ScanerText : IScaner
	{
		public ScanerText(Regex regex, string[] delimiters, TextReader reader)
		{
			this.regex = regex;
			this.delimiters = delimiters;
			this.reader = reader;
			lineCount = 0;
		}

		public Token NextToken()
		{
			// A new line is read only when no match is pending or all of its value captures have
			// been returned.
			if (match == null || !(values < match.Groups["value"].Captures.Count))
			{
				string line;
				try
				{
					while (true)
					{
						line = ReadLine(reader);
						if (line == null)
							break;
						// Empty lines are counted too, so lineCount stays the physical line number
						// used in error sources.
						++lineCount;
						if (line != "")
							break;
					}
				}
				catch (BadEndOfLineException e)
				{
					return Token.MakeErrorToken(e.ReadLine, new FileLineErrorSourceBuilder(lineCount));
				}
				catch (BadEndOfFileException e)
				{
					return Token.MakeErrorToken(e.Message, new StringErrorSourceBuilder("В конце файла отсутствует символ переноса строки"));
				}

				// ReadLine returns null only at end of input; empty lines come back as "".
				if (line == null)
					return Token.MakeEOFToken(new FileLineErrorSourceBuilder(lineCount));

				foreach (string d in delimiters)
					if (d == line)
						return Token.MakeEndingToken(line, new FileLineErrorSourceBuilder(lineCount));
				match = regex.Match(line);

				if (!match.Success)
				{
					match = null;
					return Token.MakeErrorToken(line, new FileLineErrorSourceBuilder(lineCount));
				}

				values = 0;
			}

			string val = "";
			// A matched line with no value captures still yields one token with an empty value;
			// for the NDFL pattern, "A:" gives token A with "".
			if (values < match.Groups["value"].Captures.Count)
				val = match.Groups["value"].Captures[values++].Value;
			return new Token(match.Groups["name"].Value, val, new FileLineErrorSourceBuilder(lineCount));
		}

		public static ScanerText makeScaner(string scanerName, TextReader reader)
		{
			switch (scanerName)
			{
				case "TelnoVik.GARLENOR.DOM.ScanerPF":
					return new ScanerText(new Regex("\"(?<name>\\w+)\",(?<value>.+)"),
						new string[0], reader);

				case "TelnoVik.GARLENOR.DOM.ScanerNDFL":
					// Values are separated by semicolons, so "A:1;2;3" yields three tokens named A
					// with values 1, 2 and 3.
					return new ScanerText(new Regex("(?<name>\\w+):(?:(?<value>[^;]+);?)*"),
						new[] {"@@@", "==="}, reader);

				case "TelnoVik.GARLENOR.DOM.ScanerAllForms":
					return new ScanerText(new Regex("(?<name>\\w+):(?<value>.*)"),
						new[] {"###", "@@@", "==="}, reader);
			}
			// Unknown scanner names return null.
			return null;
		}

		private string ReadLine(TextReader reader)
		{
			StringBuilder sb = new StringBuilder();
			while (true)
			{
				int symbol = reader.Read();
				if (-1 == symbol)
					return sb.Length > 0 ? sb.ToString() : null;
				if ('\n' == symbol)
					break;
				// A carriage return must be followed directly by a line feed; otherwise the text
				// read so far is reported as a bad line end.
				if ('\r' == symbol)
				{
					if ('\n' != reader.Read())
						throw new BadEndOfLineException(sb.ToString());
					break;
				}
				sb.Append((char) symbol);
				// As soon as the text read so far is "===", the next two characters must be CR and
				// LF; they are consumed here, and the loop then goes on with the following
				// character.
				CheckEofDelimeter(sb.ToString(), reader);
			}

			return sb.ToString();
		}

		private static void CheckEofDelimeter(string line, TextReader reader)
		{
			if (line == "===")
			{
				if (reader.Read() != '\r')
					throw new BadEndOfFileException(line);
				if (reader.Read() != '\n')
					throw new BadEndOfFileException(line);
			}
		}

		private readonly Regex regex;
		private readonly string[] delimiters;
		private readonly TextReader reader;
		private Match match;
		private int values;
		private int lineCount;
	}
}
