// Stand-in for the web3 (Moralis) server's login function: GET
// <url>/functions/moralisUserLogin?username=..&password=.. answers {result:"true"} for a known
// account and {result:"false"} otherwise.
using System;
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public sealed class Web3Server : LocalHttpServer
    {
        readonly Dictionary<string, string> accounts = new Dictionary<string, string>();

        public string ServerUri => Url + "/server";

        public void AddAccount(string username, string password)
        {
            lock (accounts) accounts[username] = password;
        }

        protected override (int status, string body) Answer(string method, Uri url, string body)
        {
            if (url.AbsolutePath != "/server/functions/moralisUserLogin")
                return (404, new JObject { ["error"] = "Function not found" }.ToString());
            var query = HttpUtility.ParseQueryString(url.Query);
            bool known;
            lock (accounts) known = accounts.TryGetValue(query["username"] ?? "", out var password) && password == query["password"];
            return (200, new JObject { ["result"] = known ? "true" : "false" }.ToString());
        }
    }
}
