// Stand-in for the Xamarin.Essentials device features that the app calls: the share sheet, the SMS composer
// and the contact picker print to or ask on the console phone (Screen); the main thread is the caller's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : NotSupportedException { }

    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => action();
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine($"[share] {request.Title}{Environment.NewLine}{request.Text}");
            return Task.CompletedTask;
        }
    }

    public class SmsMessage
    {
        public SmsMessage(string body, IEnumerable<string> recipients)
        {
            Body = body;
            Recipients = recipients.ToList();
        }

        public string Body { get; set; }
        public List<string> Recipients { get; set; }
    }

    public static class Sms
    {
        public static Task ComposeAsync(SmsMessage message)
        {
            Console.WriteLine($"[sms to {string.Join(", ", message.Recipients)}]{Environment.NewLine}{message.Body}");
            return Task.CompletedTask;
        }
    }

    public class ContactEmail
    {
        public string EmailAddress { get; set; }
    }

    public class ContactPhone
    {
        public string PhoneNumber { get; set; }
    }

    public class Contact
    {
        public string DisplayName { get; set; }
        public List<ContactPhone> Phones { get; } = new List<ContactPhone>();
        public List<ContactEmail> Emails { get; } = new List<ContactEmail>();
    }

    public static class Contacts
    {
        /// <summary>Asks for "name; email; phone"; an empty line means the user backed out, and gives null.</summary>
        public static async Task<Contact> PickContactAsync()
        {
            var line = await Screen.Ask("Pick a contact", "name; email; phone");
            if (string.IsNullOrWhiteSpace(line))
                return null;
            var fields = line.Split(';').Select(field => field.Trim()).Concat(new[] { "", "" }).ToArray();
            var contact = new Contact { DisplayName = fields[0] };
            if (fields[1] != "")
                contact.Emails.Add(new ContactEmail { EmailAddress = fields[1] });
            if (fields[2] != "")
                contact.Phones.Add(new ContactPhone { PhoneNumber = fields[2] });
            return contact;
        }
    }
}
