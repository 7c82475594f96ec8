/*
 * Asks a web endpoint for the latest version string, compares it with the running version and
 * offers to open the download page, and sends a feedback vote as a GET request. Both version
 * checks run on background threads so the caller is never blocked by the network. The start-up
 * variant waits five seconds first and stays silent when up to date or on failure, while the
 * manual variant reports both outcomes. GetVersion and UserPoll share one pattern: get a response,
 * require a stream, then close stream and response separately in finally.
 */
namespace ralrarex
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Net;
    using System.Threading;
    using System.Web;


    internal sealed class Version
    {
        private static readonly string remoteUrl = "http://privivia.com/products/version.php?aid=1";
        private static readonly string downUrl = "http://privivia.com/products/download/index.php?aid=1";
        private static readonly string pollUrl =
            "http://privivia.com/fb/poll.php?aid=1&scale=SCC&comment=CMM";


        internal Version()
        {
        }

        internal static void CheckVersion()
        {
            // A background thread cannot keep the process alive at exit, even while its request is
            // hanging.
            Thread t = new Thread(new ThreadStart(DoCheckVersion));
            t.IsBackground = true;
            t.Start();
        }

        internal static void CheckVersionAtStart()
        {
            Thread t = new Thread(new ThreadStart(DoCheckVersionAtStart));
            t.IsBackground = true;
            t.Start();
        }

        private static void DoCheckVersionAtStart()
        {
            try
            {
                // The start-up check waits 5000 ms before contacting the server.
                Thread.Sleep(5000);

                string current = Utils.Version.Trim().ToLower();
                string remote = GetVersion();

                // Any mismatch counts as an update because no ordering is compared: a current
                // "2.1" against a remote "2.0" still prompts.
                if (current.Equals(remote))
                    return;

                string msg = GetUpdateMessage(current, remote);

                if (ShowOnUiThread(msg,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // Process.Start with a URL opens it in the default handler and may return null
                    // when no new process is started, hence the null check; Close only releases
                    // the handle.
                    Process p = Utils.ShellOpen(downUrl);

                    if (p != null)
                        p.Close();
                }
            }
            catch { }
        }

        private static void DoCheckVersion()
        {
            try
            {
                string current = Utils.Version.Trim().ToLower();
                string remote = GetVersion();

                // Both sides are trimmed and lowercased before this comparison, so "2.1 " and
                // "2.1" match.
                if (current.Equals(remote))
                {
                    ShowOnUiThread("You have the latest version!",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }
                        
                string msg = GetUpdateMessage(current, remote);
                        
                if (ShowOnUiThread(msg,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    Process p = Utils.ShellOpen(downUrl);

                    if (p != null)
                        p.Close();
                }
            }
            catch
            {
                // Any failure, whether in the request or while showing the dialogs, ends in this
                // single error dialog.
                Utils.ShowError("Check for updates failed!\n\n" +
                    "You can check manually for the latest version by visiting:" +
                    "\n\n" + "http://PriviVia.com" + "\r\n\r\n" +
                    "More information can be found at 'Help / About' menu!");
            }
        }

        /// <summary>
        /// Builds the prompt from the remote version first and the current one second, with \n line
        /// breaks.
        /// </summary>
        private static string GetUpdateMessage(string current, string remote)
        {
            string s = "A new version is available: " + remote;

            s += "\nYour current version is: " + current;

            s += "\n" + "\nA new version may correct bugs, fix security issues, and offer new features.";

            s += "\nIt is strongly recommended to upgrade your copy.";

            s += "\nThe registration key is valid for all upgrades of the same major version.";

            s += "\n" + 
                "\nDo you want to go at http://privivia.com and get the new version?";
        
            return s;
        }

        private delegate DialogResult ShowHandler(string text, MessageBoxButtons buttons, MessageBoxIcon icon);

        private static DialogResult ShowOnUiThread(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Control owner = Utils.mainForm;

            if (owner != null && owner.InvokeRequired)
                return (DialogResult)owner.Invoke(new ShowHandler(ShowOnUiThread), text, buttons, icon);

            return MessageBox.Show(Utils.mainForm, text,
                "Check for Updates - " + brinotec.APP_NAME, buttons, icon);
        }

        private static string GetVersion()
        {
            Stream stream = null;
            WebResponse res = null;

            try
            {
                HttpWebRequest req1 = (HttpWebRequest)WebRequest.Create(remoteUrl);

                res = req1.GetResponse();
                stream = res.GetResponseStream();

                // A missing stream is turned into an exception so the callers' catch handlers deal
                // with it like a network failure.
                if (stream == null)
                    throw new Exception();

                StreamReader r = new StreamReader(stream);

                string v = r.ReadToEnd();

                if (v == null)
                    throw new Exception();

                // Trimming and lowercasing match how the current version is normalised before
                // comparison.
                v = v.Trim().ToLower();

                // An empty or whitespace-only body is rejected, so a blank reply is reported as a
                // failure rather than as a new version.
                if (v.Length <= 0)
                    throw new Exception();

                return v;
            }
            finally
            {
                // Each close has its own try, so a failure closing the stream still lets the
                // response be closed; the StreamReader itself is not closed.
                if (stream != null)
                    try
                    { stream.Close(); }
                    catch { }

                if (res != null)
                    try
                    { res.Close(); }
                    catch { }
            }
        }

        internal static void UserPoll( IWin32Window w, int scale, string comment)
        {
            try
            {
                // A null comment becomes empty so the comment parameter is still sent, just with
                // no value.
                if (comment == null)
                    comment = string.Empty;

                string s = new string(pollUrl.ToCharArray());
                // The SCC and CMM placeholders are replaced in turn; scale 4 with the comment "a
                // b" gives scale=4&comment=a+b, since UrlEncode turns spaces into plus signs.
                s = s.Replace("SCC", scale.ToString());
                s = s.Replace("CMM", HttpUtility.UrlEncode(comment));

                Stream stream = null;
                WebResponse res = null;

                try
                {
                    HttpWebRequest req1 = (HttpWebRequest)WebRequest.Create(s);

                    res = req1.GetResponse();
                    stream = res.GetResponseStream();

                    // The body is never read; getting a response stream counts as a successful
                    // vote.
                    if (stream == null)
                        throw new Exception();

                    MessageBox.Show(w, "Thank you for your vote!", brinotec.APP_NAME,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    if (stream != null)
                        try
                        { stream.Close(); }
                        catch { }

                    if (res != null)
                        try
                        { res.Close(); }
                        catch { }
                }
            }
            catch
            {
                // Any failure, including an HTTP error status (GetResponse throws on those), shows
                // one connection error dialog owned by w.
                Utils.ShowError(w, "Cannot connect to PriviVia.com server!");
            }
        }
    }
}
