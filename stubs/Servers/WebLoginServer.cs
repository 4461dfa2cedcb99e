// Stand-in for the game's web login server: POST <url>/account/login/ with {login, password}
// answers {status:"success", sessionToken, userUniqueHash} for a known account and
// {status:"error"} (401) otherwise.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public sealed class WebLoginServer : LocalHttpServer
    {
        readonly Dictionary<string, (string password, string hash)> accounts = new Dictionary<string, (string, string)>();

        public string LoginUrl => Url + "/account/login/";

        public void AddAccount(string login, string password, string userUniqueHash)
        {
            lock (accounts) accounts[login] = (password, userUniqueHash);
        }

        protected override (int status, string body) Answer(string method, Uri url, string body)
        {
            if (method != "POST" || url.AbsolutePath != "/account/login/")
                return (404, new JObject { ["status"] = "error", ["message"] = "Not found" }.ToString());
            var form = JObject.Parse(body);
            string login = (string)form["login"], password = (string)form["password"];
            lock (accounts)
            {
                if (login != null && accounts.TryGetValue(login, out var account) && account.password == password)
                    return (200, new JObject
                    {
                        ["status"] = "success",
                        ["sessionToken"] = Guid.NewGuid().ToString("N"),
                        ["userUniqueHash"] = account.hash,
                    }.ToString());
            }
            return (401, new JObject { ["status"] = "error", ["message"] = "Invalid email or password" }.ToString());
        }
    }
}
