/*
 * Counts characters, words, lines and paragraphs of a text and returns them as a short report
 * with aligned columns, for FText's "Word Count" window. Words are runs of non-white-space
 * characters; paragraphs are groups of non-blank lines.
 */
namespace ralrarex
{
	internal sealed class WordCount
	{
		private WordCount()
		{
		}

		internal static string GetWordCount(string text)
		{
			if(text == null) text = string.Empty;
			int chars = 0, words = 0, lines = text.Length > 0 ? 1 : 0, paragraphs = 0;
			bool inWord = false, lineText = false, lastBlank = true;
			foreach(char c in text){
				if(c == '\n'){
					lines++;
					lastBlank = !lineText;
					lineText = false;
				}
				if(char.IsWhiteSpace(c)){
					inWord = false;
					continue;
				}
				chars++;
				if(!inWord) words++;
				inWord = true;
				if(!lineText && lastBlank) paragraphs++;
				lineText = true;
			}
			return "Characters (all)      : " + text.Length.ToString().PadLeft(10) + "\r\n"
				+ "Characters (no spaces): " + chars.ToString().PadLeft(10) + "\r\n"
				+ "Words                 : " + words.ToString().PadLeft(10) + "\r\n"
				+ "Lines                 : " + lines.ToString().PadLeft(10) + "\r\n"
				+ "Paragraphs            : " + paragraphs.ToString().PadLeft(10) + "\r\n";
		}
	}
}
