using System.Net;
using System.Text.RegularExpressions;

namespace OldeTymeSayings.Models
{
    public class Helper
    {
        /// <summary>
        /// Drops the tags and decodes the entities that WordPress renders, such as &amp;#8217;.
        /// </summary>
        public string RemoveHtmlFormatting(string html)
        {
            return WebUtility.HtmlDecode(Regex.Replace(html ?? "", "<[^>]*>", "")).Trim();
        }
    }
}
