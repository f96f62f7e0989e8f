/*
 * Reads text files and pulls the declared charset and the visible text out of HTML strings; the
 * static constructor registers code-page encodings first, so charsets such as gb2312 named in a
 * page can be resolved by GetHtmlEncoding.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace CYREZO.Parsing
{
	/// <summary>
	/// 文件解析：文本文件的内容，网页的编码与去除标记后的文字
	/// </summary>
	public class Parser
	{
		static Parser()
		{
			//gb2312等代码页编码
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		}

		/// <summary>
		/// 取得文本文件的内容
		/// </summary>
		public static string Parse(string path)
		{
			// With byte-order-mark detection on, a mark picks the encoding; files without one are
			// read as Encoding.Default.
			StreamReader sr = new StreamReader(path, Encoding.Default, true);
			string text = sr.ReadToEnd();
			sr.Close();
			return text;
		}

		/// <summary>
		/// 网页meta中所指的编码，没有时为Encoding.Default
		/// </summary>
		public static Encoding GetHtmlEncoding(string html)
		{
			// Takes the first charset in a meta tag, quoted or not: <meta charset="gb2312"> gives
			// group 1 = gb2312.
			Match m = Regex.Match(html, @"<meta[^>]*charset\s*=\s*[""']?([\w\-]+)", RegexOptions.IgnoreCase);
			if (!m.Success)
				return Encoding.Default;
			try
			{
				return Encoding.GetEncoding(m.Groups[1].Value);
			}
			catch (System.ArgumentException)
			{
				return Encoding.Default;
			}
		}

		/// <summary>
		/// 网页去除脚本、样式和标记后的文字
		/// </summary>
		public static string GetContent(string html)
		{
			// Script and style blocks go first, bodies included, so their code does not survive as
			// text; the backreference makes the end tag match the start tag.
			string text = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1\s*>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			text = Regex.Replace(text, @"<!--.*?-->|<[^>]*>", " ", RegexOptions.Singleline);
			// Entities are decoded only after tags are gone, so an encoded &lt;b&gt; stays as
			// text.
			text = WebUtility.HtmlDecode(text);
			return Regex.Replace(text, @"\s+", " ").Trim();
		}

		/// <summary>
		/// 同GetContent
		/// </summary>
		public static string GetContentStripHTML(string html)
		{
			return GetContent(html);
		}
	}
}
