/*
 * Reads tokens from several scanners in sequence. When the current scanner returns EOF it moves on
 * to the next one. After the last scanner's EOF it returns Token.EOF on every call without calling
 * any scanner again.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public class CompoundScaner : IScaner
	{
		private readonly IScaner[] scanners;
		private int currentScannerIndex;
		private bool isFinish;

		public CompoundScaner(params IScaner[] scaners)
		{
			this.scanners = scaners;
			currentScannerIndex = 0;
			isFinish = false;
		}

		public Token NextToken()
		{
			if (isFinish) return Token.EOF;
			var token = scanners[currentScannerIndex].NextToken();
			while (token.Match(Token.EOF))
			{
				// The loop also skips scanners that are already empty, so an EOF is only passed up
				// once every scanner has run out.
				if (currentScannerIndex >= scanners.Length - 1)
				{
					isFinish = true;
					return token;
				}
				currentScannerIndex++;
				token = scanners[currentScannerIndex].NextToken();
			}
			return token;
		}
	}
}
