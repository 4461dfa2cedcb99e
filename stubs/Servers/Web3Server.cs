// Stand-in for the web3 (Moralis) server's login function: POST
// <url>/functions/moralisUserLogin with {username, password} in its body answers {result:"true",
// userUniqueHash} for a known account and {result:"false"} otherwise.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public sealed class Web3Server : LocalHttpServer
    {
        readonly Dictionary<string, (string password, string hash)> accounts = new Dictionary<string, (string, string)>();

        public string ServerUri => Url + "/server";

        public void AddAccount(string username, string password, string userUniqueHash)
        {
            lock (accounts) accounts[username] = (password, userUniqueHash);
        }

        protected override (int status, string body) Answer(string method, Uri url, string body)
        {
            if (method != "POST" || url.AbsolutePath != "/server/functions/moralisUserLogin")
                return (404, new JObject { ["error"] = "Function not found" }.ToString());
            var form = JObject.Parse(body);
            string username = (string)form["username"], password = (string)form["password"];
            lock (accounts)
            {
                if (username != null && accounts.TryGetValue(username, out var account) && account.password == password)
                    return (200, new JObject { ["result"] = "true", ["userUniqueHash"] = account.hash }.ToString());
            }
            return (200, new JObject { ["result"] = "false" }.ToString());
        }
    }
}
