/*
 * Exercises the phone login service: each test starts a Login for app FT:1234 and finds its URL by
 * comparing the machine's listening TCP endpoints before and after the constructor. It then posts
 * JSON bodies to that URL and checks the reply text, the success handler and UserName. The tests
 * share the static IpHelper.IPAddress setting, so the test that changes it sets it back to
 * loopback in finally. Each started service is stopped in finally, which leaves its port free for
 * the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using dalvinia;
using ZalvaTia.MapSky.Services;
using Xunit;

namespace Lorvatra.Tests
{
    public class Part001Tests
    {
        // The login service as LoginWindow starts it, on 127.0.0.1 through the address setting, and the
        // URL its QR code carries: that address with the port the service began to listen on.
        static Login StartLogin(EventHandler loginSuccess, out string url)
        {
            IpHelper.IPAddress = "127.0.0.1";
            // The snapshot must be taken before the constructor so that the only new listener
            // afterwards is the service's. Single fails the test if none appears (the bind failed)
            // or if a second program starts listening at the same moment.
            var listening = Listening();
            var login = new Login("FT:1234", loginSuccess);
            url = "http://" + Listening().Except(listening).Single() + "/";
            return login;
        }

        /// <summary>
        /// Only entries in the Listen state count, and only their local endpoint is kept; these are
        /// the address:port pairs the URL is built from.
        /// </summary>
        static IPEndPoint[] Listening() => IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
            .Where(connection => connection.State == TcpState.Listen).Select(connection => connection.LocalEndPoint).ToArray();

        /// <summary>
        /// Sends the JSON as a UTF-8 POST with a 5 second timeout and returns the reply's "result"
        /// field. A reply without that field throws KeyNotFoundException, and a non-string value
        /// throws InvalidCastException, so either one fails the calling test.
        /// </summary>
        static string Post(string url, string json)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.Timeout = 5000;
            byte[] body = Encoding.UTF8.GetBytes(json);
            using (var stream = request.GetRequestStream()) { stream.Write(body, 0, body.Length); }
            using (var reader = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.UTF8))
            {
                return (string)new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(reader.ReadToEnd())["result"];
            }
        }

        [Fact]
        public void APhonePostingTheAppNameAndAUserLogsIn()
        {
            // The handler is not read directly after the reply; the test waits on the event for up
            // to 5 seconds, so the handler may run on any thread and a little after the reply.
            var loggedIn = new ManualResetEventSlim();
            var login = StartLogin((sender, e) => loggedIn.Set(), out string url);
            try
            {
                Assert.StartsWith("http://127.0.0.1:", url);
                Assert.Equal("ok", Post(url, "{\"app\":\"FT:1234\",\"method\":\"login\",\"user\":\"李明\"}"));
                Assert.True(loggedIn.Wait(5000));
                Assert.Equal("李明", login.UserName);
            }
            finally { login.Stop(); }
        }

        [Fact]
        public void APostWithoutAUserOrForAnotherAppIsNoLoginAndTheServiceListensOn()
        {
            // Interlocked is used because the handler may run on the service's thread; a count of
            // zero proves that none of the three rejected posts logged anyone in.
            int logins = 0;
            var login = StartLogin((sender, e) => Interlocked.Increment(ref logins), out string url);
            try
            {
                // A missing user, a different app id and a method other than login all get the
                // same "user为空" reply.
                Assert.Equal("user为空", Post(url, "{\"app\":\"FT:1234\",\"method\":\"login\"}"));
                Assert.Equal("user为空", Post(url, "{\"app\":\"FT:4321\",\"method\":\"login\",\"user\":\"li\"}"));
                Assert.Equal("user为空", Post(url, "{\"app\":\"FT:1234\",\"method\":\"logout\",\"user\":\"li\"}"));
                Assert.Equal(0, logins);
                Assert.Null(login.UserName);
                // An ok reply after the rejections shows that a rejected post does not stop the
                // service from answering.
                Assert.Equal("ok", Post(url, "{\"app\":\"FT:1234\",\"method\":\"login\",\"user\":\"li\"}"));
            }
            finally { login.Stop(); }
        }

        [Fact]
        public void StopFreesThePortForTheNextService()
        {
            var first = StartLogin(null, out string url);
            first.Stop();
            var second = StartLogin(null, out string secondUrl);
            // Equal URLs mean the second service bound the very port the first one had, so the
            // port was free again after Stop.
            try { Assert.Equal(url, secondUrl); }
            finally { second.Stop(); }
        }

        [Fact]
        public void AnAddressThatNoPortOpensOnLeavesTheServiceUnstartedWithoutThrowing()
        {
            // The address setting names an address this machine does not have (a documentation
            // address; binding fails here, nothing is sent), so each of the 100 attempts fails.
            IpHelper.IPAddress = "192.0.2.1";
            // Record.Exception returns null when the constructor throws nothing, which is the pass
            // condition here.
            try { Assert.Null(Record.Exception(() => new Login("FT:1234", null))); }
            finally { IpHelper.IPAddress = "127.0.0.1"; }
        }
    }
}
