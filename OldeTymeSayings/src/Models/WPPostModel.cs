using OldeTymeSayings.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace OldeTymeSayings.Models
{
    /// <summary>
    /// A WordPress post, read from and written to the site's REST API at App.WebAPIBaseUrl.
    /// </summary>
    public class WPPostModel
    {
        public int id { get; set; }
        public string title { get; set; }
        public string content { get; set; }

        /// <summary>
        /// The posts of one category; the title is decoded to plain text, the content stays as rendered HTML.
        /// </summary>
        public async Task<List<WPPostModel>> GetPostsEnum(string customPostType, int categoryId)
        {
            var posts = await RestHelper.SendAsync(HttpMethod.Get, $"{PostType(customPostType)}?categories={categoryId}&per_page=100", null);
            return posts.Select(post => new WPPostModel
            {
                id = (int)post["id"],
                title = WebUtility.HtmlDecode((string)post["title"]["rendered"]),
                content = (string)post["content"]["rendered"]
            }).ToList();
        }

        /// <summary>Returns "" on success, else the error to show.</summary>
        public Task<string> UpdatePost(WPPostModel post, string customPostType)
        {
            return Send(HttpMethod.Post, post, customPostType, new { post.title, post.content });
        }

        /// <summary>Returns "" on success, else the error to show.</summary>
        public Task<string> DeletePost(WPPostModel post, string customPostType)
        {
            return Send(HttpMethod.Delete, post, customPostType, null);
        }

        static async Task<string> Send(HttpMethod method, WPPostModel post, string customPostType, object body)
        {
            try
            {
                await RestHelper.SendAsync(method, $"{PostType(customPostType)}/{post.id}", body);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        static string PostType(string customPostType)
        {
            return string.IsNullOrEmpty(customPostType) ? "posts" : customPostType;
        }
    }
}
