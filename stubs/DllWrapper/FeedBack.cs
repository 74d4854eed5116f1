// Stand-in for the maker's feedback mailer: "sends" into a local outbox folder named by the FeedBackOutbox app setting.
using System;
using System.Configuration;
using System.IO;

namespace DllWrapper.FeedBack
{
    public class FeedBack
    {
        /// <summary>Writes the message and a copy of the attachment to the outbox; true only when they are there.</summary>
        public static bool SendMail(int pid, string email, string content, string attachmentPath)
        {
            try
            {
                var outbox = ConfigurationManager.AppSettings["FeedBackOutbox"];
                if (string.IsNullOrWhiteSpace(outbox))
                {
                    outbox = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "outbox");
                }
                Directory.CreateDirectory(outbox);
                var name = Path.Combine(outbox, $"{pid}_{DateTime.Now:yyyyMMddHHmmssfff}");
                File.WriteAllText(name + ".txt", $"pid={pid}\r\nemail={email}\r\n{content}");
                if (string.IsNullOrEmpty(attachmentPath))
                {
                    return File.Exists(name + ".txt");
                }
                File.Copy(attachmentPath, name + ".zip", true);
                return File.Exists(name + ".txt") && File.Exists(name + ".zip");
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
