/*
 * Holds one search result as ten free-form string fields, plus a helper that strips HTML tags from
 * text. Entries are built from all ten values at once or by copying another entry, with no parsing
 * or validation.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;
namespace MetaSearchEngine
{
	/// <summary>
	///一条搜索结果条目，供上层调用。
	/// </summary>
	public class SearchResultEntry
	{
		public string Time{get{return time;}set{time=value;}}
		public string Title{get{return title;}set{title=value;}}
		public string Link{get{return link;}set{link=value;}}
		public string AbstractContent{get{return abstractContent;}set{abstractContent=value;}}
		public string SameNum{get{return sameNum;}set{sameNum=value;}}
		public string Kind{get{return kind;}set{kind=value;}}
		public string Source{get{return source;}set{source=value;}}
		public string Author{get{return author;}set{author=value;}}
		public string BrowseNum{get{return browseNum;}set{browseNum=value;}}
		public string ReplyNum{get{return replyNum;}set{replyNum=value;}}

		/// <summary>
		/// Arguments are taken by position in field order, so swapping two strings still compiles.
		/// </summary>
		public SearchResultEntry (string time, string title, string link, string abstractContent,string sameNum, string kind,string source,string author,string browseNum,string replyNum)
		{
			this.time=time;
			this.title=title;
			this.link=link;
			this.abstractContent=abstractContent;
			this.sameNum=sameNum;
			this.kind=kind;
			this.source=source;
			this.author=author;
			this.browseNum=browseNum;
			this.ReplyNum=replyNum;
		}

		/// <summary>
		/// Copies all ten fields from sre, and a null sre throws NullReferenceException. Strings
		/// are immutable, so the copy shares nothing changeable with the source.
		/// </summary>
		public SearchResultEntry(SearchResultEntry sre)
		{
			time=sre.Time;
			title=sre.Title;
			link=sre.Link;
			abstractContent=sre.AbstractContent;
			sameNum=sre.SameNum;
			kind=sre.Kind;
			source=sre.Source;
			author=sre.author;
			browseNum=sre.browseNum;
			replyNum=sre.replyNum;
		}
		private string time;
		private string title;
		private string link;
		private string abstractContent;
		private string sameNum;
		private string kind;
		private string source;
		private string author;
		private string browseNum;
		private string replyNum;
	}

	/// <summary>
	///工具，这里主要是过滤掉HTML格式
	/// </summary>
	public class Util
	{
		/// <summary>
		/// Removes each run from a &lt; to the next &gt;, so "&lt;b&gt;Hi&lt;/b&gt; there" becomes
		/// "Hi there". Entities such as &amp;amp; are left as they are, and null input throws
		/// ArgumentNullException.
		/// </summary>
		public static string FilterHTMLTag(string initialString)
		{
			string filterPattern = @"<[^>]*>";
			Regex filterRegex = new Regex(filterPattern);
			return filterRegex.Replace(initialString, "");
		}
	}
}
