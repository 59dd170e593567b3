/*
 * xUnit tests that launch the app through MainActivity against the site taken from the
 * environment. Console output is captured in a synchronized StringWriter, and the console phone is
 * driven by typing lines into Screen. Start applies the settings plus the test's login and
 * category, then waits for the splash to give way to ItemsPage. Number reprints the page until a
 * numbered line with the exact text shows, so tests tap by label rather than fixed positions. Some
 * tests change posts on the site, and OnSite reads category 11 back to check them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MarcTron.Plugin.Controls;
using OldeTymeSayings.Droid;
using OldeTymeSayings.Models;
using OldeTymeSayings.ViewModels;
using OldeTymeSayings.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace OldeTymeSayings.Tests
{
    /// <summary>Runs the app as MainActivity starts it, on the console phone, against the seeded site.</summary>
    public class AppTests
    {
        /// <summary>
        /// Gets all console output once Start redirects Console.Out, and Shown(true) empties it so
        /// that a reprint can be matched alone.
        /// </summary>
        readonly StringWriter screen = new StringWriter();
        const string Penny = "A PENNY SAVED IS A PENNY EARNED";

        /// <summary>What the screen printed; the writer that the app prints through is locked while it is read.</summary>
        string Shown(bool clear = false)
        {
            // The synchronized writer's methods lock on the writer itself, so holding this lock
            // keeps a print from landing mid-read.
            lock (Console.Out)
                return clear ? screen.GetStringBuilder().Clear().ToString() : screen.ToString();
        }

        /// <summary>
        /// With admin false the user name is blanked, so RestHelper sends no Basic auth. The
        /// category goes to App.PostCategoryId and is 11 unless given.
        /// </summary>
        ItemsPage Start(bool admin = true, string url = null, int category = 11)
        {
            Program.UseSettings();
            App.WebAPIBaseUrl = url ?? App.WebAPIBaseUrl;
            App.AdminUserName = admin ? App.AdminUserName : "";
            App.PostCategoryId = category;
            Console.SetOut(TextWriter.Synchronized(screen));
            new MainActivity().Launch();
            // The splash must be on top right after launch; its two-second timer then swaps in the
            // list.
            Assert.IsType<Splash>(Screen.Top);
            Until(() => Screen.Top is ItemsPage);
            return (ItemsPage)Screen.Top;
        }

        static void Until(Func<bool> condition)
        {
            // Polls up to 100 times at 100 ms, about ten seconds, then asserts once more so a late
            // success still passes.
            for (var i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition());
        }

        void Type(params object[] lines) => Array.ForEach(lines, line => Screen.Type(line.ToString()));

        void Expect(string text) => Until(() => Shown().Contains(text));

        /// <summary>Prints the page anew, once it shows the text, and gives the number beside it.</summary>
        int Number(string text)
        {
            Match match = null;
            Until(() =>
            {
                // Each try clears the capture and reprints, so the match sees only the current
                // numbering, not stale rows.
                Shown(true);
                Screen.Print();
                return (match = Regex.Match(Shown(), $@"^\[(\d+)\] {Regex.Escape(text)}$", RegexOptions.Multiline)).Success;
            });
            return int.Parse(match.Groups[1].Value);
        }

        /// <summary>
        /// Matches titles by upper-casing both sides, since the list shows them upper-cased. Null
        /// means the post is no longer in category 11.
        /// </summary>
        static async Task<WPPostModel> OnSite(string title) => (await new WPPostModel().GetPostsEnum("", 11))
            .FirstOrDefault(post => post.title.ToUpper() == title.ToUpper());

        [Fact]
        public void StartShowsSplashThenTheListWithTheAndroidAdUnit()
        {
            Start();
            Assert.Equal(App.droidAdID, App.AdID);
        }

        [Fact]
        public void ListShowsTheCategorysSayingsByTitleUpperCasedAndReloadsOnPull()
        {
            var page = Start();
            Number("WASTE NOT, WANT NOT");
            // Context actions print indented by two spaces, so \S keeps only the row titles.
            var rows = Regex.Matches(Shown(), @"^\[\d+\] (\S.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToList();
            var seeded = new[] { Penny, "BEAUTY IS IN THE EYE OF THE BEHOLDER", "DON’T COUNT YOUR CHICKENS BEFORE THEY HATCH", "WASTE NOT, WANT NOT" };
            // The seeded titles must appear in this order, though other rows may sit between them.
            Assert.Equal(seeded, rows.Where(seeded.Contains));
            Assert.DoesNotContain("SITE NEWS", rows);

            var posts = ((ItemsViewModel)page.BindingContext).Posts;
            posts.Clear();
            ((IListViewController)page.FindByName<ListView>("list")).SendRefreshing();
            Until(() => posts.Count == rows.Count);
        }

        [Theory]
        [InlineData(null, 999)]
        [InlineData("http://127.0.0.1:9/", 11)]
        public void NoSayingsOrNoSiteShowsAnAlert(string url, int category)
        {
            var page = Start(url: url, category: category);
            Expect("!! Error\nNo items available.\n[1] Close");
            Type("Close");
            Assert.Empty(((ItemsViewModel)page.BindingContext).Posts);
        }

        [Fact]
        public void RemoveHtmlFormattingDropsTagsAndDecodesEntities()
        {
            // The tags go first, then decoding turns &#8217; into a right quote and &lt;stop&gt;
            // into a literal <stop> that survives. Trim drops the final newline.
            Assert.Equal("Don’t <stop> & go", new Helper().RemoveHtmlFormatting("<p>Don&#8217;t &lt;stop&gt; <b>&amp;</b> go</p>\n"));
        }

        [Fact]
        public void TappingARowOpensTheSayingPageWhichShares()
        {
            Start();
            Type(Number("BEAUTY IS IN THE EYE OF THE BEHOLDER"));
            Until(() => Screen.Top is PostDetails);
            Assert.Equal(App.droidAdID, Screen.Top.FindByName<MTAdView>("myAds").AdsId);
            Expect("== BEAUTY IS IN THE EYE OF THE BEHOLDER ==\nBEAUTY IS IN THE EYE OF THE BEHOLDER\nBeauty is only skin deep & more.\n");
            Type(Number("SHARE"));
            Expect("[share] BEAUTY IS IN THE EYE OF THE BEHOLDER\nBEAUTY IS IN THE EYE OF THE BEHOLDER\nBeauty is only skin deep & more.\n");
            Type("back");
            Until(() => Screen.Top is ItemsPage);
        }

        [Fact]
        public void QuickShareAsksThenSharesOnlyOnShare()
        {
            Start();
            // A row's context actions are numbered right after it. Row+1 is the quick share, +2 is
            // Edit and +3 is Delete, as the tests below use.
            Type(Number(Penny) + 1);
            Expect($"!! {Penny}\n<p>Save your pennies.</p>\n\n[1] Share\n[2] Close\n");
            Type("Share");
            Expect($"[share] {Penny}\n{Penny}\n<p>Save your pennies.</p>\n");
            Type(Number(Penny) + 1, "Close");
            // A fixed wait, since the absence of a share cannot be polled for.
            Thread.Sleep(500);
            Assert.DoesNotContain("[share]", Shown());
        }

        [Theory]
        [InlineData(true, "ZEAL WITHOUT KNOWLEDGE IS A RUNAWAY HORSE", "!! Jobsite Deleted")]
        [InlineData(false, "WASTE NOT, WANT NOT", "!! Delete Error\nSorry, you are not allowed to delete this post.")]
        public async Task DeleteTrashesThePostOnlyForTheAdmin(bool admin, string row, string alert)
        {
            var posts = ((ItemsViewModel)Start(admin).BindingContext).Posts;
            Type(Number(row) + 3);
            Expect(alert);
            Type("Ok");
            // Waits for the reload after the alert. The row must be gone for the admin and still
            // listed otherwise.
            Until(() => posts.Count > 0 && posts.Any(post => post.title == row) != admin);
            Assert.Equal(admin, await OnSite(row) == null);
        }

        ItemDetailViewModel Edit(string row, bool admin = true)
        {
            Start(admin);
            Type(Number(row) + 2);
            Until(() => Screen.Top is ItemDetailPage);
            return (ItemDetailViewModel)Screen.Top.BindingContext;
        }

        [Theory]
        [InlineData(true, "EARLY TO BED AND EARLY TO RISE", "!! Jobsite Updated")]
        [InlineData(false, "WASTE NOT, WANT NOT", "!! Update Error\nSorry, you are not allowed to edit this post.")]
        public async Task SaveWritesTheEditToTheSiteOnlyForTheAdmin(bool admin, string row, string alert)
        {
            Edit(row, admin);
            Expect($"== {row} ==\n[1] Title: {row}\n[2] Content: <p>");
            // Typing "1 text" replaces entry 1's text before Save is tapped.
            Type("1 Early birds", "2 Catch the worm", Number("Save"));
            Expect(alert);
            Assert.Equal(admin, (await OnSite("Early birds"))?.content == "<p>Catch the worm</p>\n");
        }

        [Fact]
        public void TextComposesAnSmsOfTheSaying()
        {
            Edit(Penny);
            Type(Number("Text"));
            Expect($"[sms to ]\n{Penny}\n<p>Save your pennies.</p>\n");
        }

        [Fact]
        public void AddNewTeamMemberNeedsAllFieldsAndAValidEmail()
        {
            var member = Edit(Penny);
            Type(Number("Add Team Member"), "Cancel", Number("Add Team Member"));
            Expect("!! Add Team Member\n[1] From Contacts\n[2] Add New\n[3] Cancel\n");
            Type("Add New");
            Until(() => member.ShowAddNewForm);
            // Phone is left empty, so the first Add fails on required fields. The second Add fails
            // on "a@b" as an email.
            Type(Number("Name: ") + " Ann", Number("Email: ") + " a@b", Number("Add"));
            Expect("!! Error\nAll fields are required.");
            Type("Ok", Number("Phone: ") + " 555", Number("Add"));
            Expect("!! Error\nA valid Email is required.");
            // Entry labels carry their current text, so the email entry is found as "Email: a@b".
            Type("Ok", Number("Email: a@b") + " ann@b.org", Number("Add"));
            Until(() => !member.ShowAddNewForm);
            Assert.Equal(new[] { "Ann", "ann@b.org", "555" }, new[] { member.name, member.email, member.phone });
        }

        [Fact]
        public void PickedContactFillsTheFormAndCancelClearsIt()
        {
            var member = Edit(Penny);
            Type(Number("Add Team Member"), "From Contacts");
            Expect("!! Pick a contact\nname; email; phone\n");
            // An empty answer backs out of the picker, then the sheet is opened again.
            Type("", Number("Add Team Member"), "From Contacts");
            Expect("!! Pick a contact\nname; email; phone\n");
            Type("Ann; ann@b.org; 555");
            Number("Name: Ann");
            Expect("[7] Email: ann@b.org\n[8] Phone: 555\n");
            Type(Number("Cancel"));
            // Cancel must hide the form and empty all three fields.
            Until(() => !member.ShowAddNewForm && member.name + member.email + member.phone == "");
        }
    }
}
