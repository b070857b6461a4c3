using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Hobbyist_Core;
using Xunit;

namespace Watchover.Tests
{
    public class HobbyistCoreTests
    {
        [Fact]
        public void WebPostRequestSendsThePairsInOrderAndReturnsTheAnswer()
        {
            var url = "http://localhost:" + ServiceTests.FreePort() + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            string received = null;
            var server = new Thread(() =>
            {
                var context = listener.GetContext();
                received = new StreamReader(context.Request.InputStream).ReadToEnd();
                var answer = Encoding.UTF8.GetBytes("2.0.0");
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            });
            server.Start();
            var request = new WebPostRequest(url);
            request.Add("version", "1.0 beta&2");
            request.Add("app", "watchover");
            Assert.Equal("2.0.0", request.GetResponse());
            server.Join();
            listener.Close();
            Assert.Equal("version=1.0+beta%262&app=watchover", received);
        }

        [Fact]
        public void ServiceHelperRefusesAnEmptyServiceName()
        {
            Assert.Throws<ArgumentException>(() => ServiceHelper.Running(""));
            Assert.Throws<ArgumentException>(() => ServiceHelper.IsAutostartEnabled(null));
            Assert.Throws<ArgumentException>(() => ServiceHelper.Start(""));
            Assert.Throws<ArgumentException>(() => ServiceHelper.RestartService(null));
        }

        [Fact]
        public void ConnectionHelpCarriesTheAppThePortAndTheComputerName()
        {
            Assert.EndsWith("?app=watchover&port=54330&computer=" + HttpUtility.UrlEncode(Environment.MachineName),
                ConnectionHelpRequestHelper.ConnectionHelpString("watchover", 54330));
        }
    }
}
