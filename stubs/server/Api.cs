// Stand-in for the calling service's API (the endpoints MagellanAPI calls): requests arrive as
// chat messages to "<endpoint>@api.bridelin.io" and are answered from the same jid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SavvyServer
{
    public partial class Server
    {
        class PendingPin { public string Pin, CountryCode; public int Failures; }

        const int MaxNumbers = 3, MaxPinRequests = 5, MaxPinFailures = 3;
        readonly Dictionary<string, PendingPin> _pending = new Dictionary<string, PendingPin>();   // "user|number"
        readonly Dictionary<string, int> _pinRequests = new Dictionary<string, int>();             // number -> count
        readonly Dictionary<string, string> _lastPin = new Dictionary<string, string>();           // number -> pin

        void OnMessage(Session s, string jid, string text)
        {
            const string domain = "@api.bridelin.io";
            if (!jid.EndsWith(domain)) { Print($"Message from {s.Name} to {jid} dropped"); return; }
            string endpoint = jid.Substring(0, jid.Length - domain.Length);
            JObject req = null, res;
            try
            {
                req = JObject.Parse(text);
                if (s.Guest && endpoint != "echo" && endpoint != "device.provision")
                    throw new ApiError("ACCESS_DENIED", "NOT_LOGGED_IN", "A guest session may only provision a device");
                res = Handle(s, s.User, endpoint, req);
            }
            catch (ApiError e) { res = Error(e.Type, e.Reason, e.Message); }
            catch (JsonException e) { res = Error("BAD_REQUEST", "BAD_JSON", e.Message); }
            catch (Exception e) { res = Error("INTERNAL_SERVER_ERROR", "INTERNAL", e.Message); }
            if (res == null) return;
            if (res["Error"] != null) Print($"{endpoint} from {s.Name}: {res["Error"]["Type"]} {res["Error"]["Reason"]}");
            res["RequestId"] = req?["RequestId"]?.DeepClone();
            s.Send($"MSG {jid} 1 {Escape(res.ToString(Formatting.None))}");
            Save();
        }

        static JObject Error(string type, string reason, string message) =>
            new JObject { ["Error"] = new JObject { ["Type"] = type, ["Reason"] = reason, ["Message"] = message } };

        static string Str(JObject r, string key) => r[key]?.Type == JTokenType.Null ? null : r[key]?.ToString();
        static bool Bool(JObject r, string key, bool def) => r[key] == null || r[key].Type == JTokenType.Null ? def : bool.Parse(r[key].ToString());

        JObject Handle(Session s, User u, string endpoint, JObject r)
        {
            switch (endpoint)
            {
                case "echo":
                    var echo = (JObject)r.DeepClone();
                    return echo;
                case "device.provision": return Provision(r);
                case "user.accountinfo":
                    if (Str(r, "AppVersion") != null) u.AppVersion = Str(r, "AppVersion");
                    return Account(u);
                case "user.updatename":
                    u.Name = (Str(r, "Name") ?? "").Trim();
                    return Account(u);
                case "user.setcallerid": return SetCallerId(u, Bool(r, "UseSystemCallerID", true), Digits(Str(r, "UserCallerID")));
                case "user.deletealias": return DeleteAlias(u, Digits(Str(r, "PhoneNumber")));
                case "user.addalias": return AddAlias(u, Str(r, "CountryCode"), Digits(Str(r, "PhoneNumber")), Str(r, "VerifyVia") == "voice");
                case "user.confirmalias": return ConfirmAlias(u, Str(r, "CountryCode"), Digits(Str(r, "PhoneNumber")), Str(r, "Pin"));
                case "alias.add": return AddAlias(u, null, Digits(Str(r, "PhoneNumber")), false);
                case "alias.confirm": return ConfirmAlias(u, null, Digits(Str(r, "PhoneNumber")), Str(r, "VCode"));
                case "user.matchbyhash": return MatchByHash(u, r["Hashes"] as JArray);
                case "user.getsat":
                    var sat = RandomToken(32);
                    u.Sats.Add(sat);
                    if (u.Sats.Count > 10) u.Sats.RemoveAt(0);
                    return new JObject { ["SAT"] = sat };
                case "invite.getcode": return new JObject { ["inviteCode"] = u.InviteCode };
                case "invite.reply": return ClaimInvite(u, (Str(r, "inviteCode") ?? "").Trim().ToUpperInvariant());
                case "rate.search": return RateSearch(u, Digits(Str(r, "Number")));
                case "rate.summary": return RateSummary();
                case "iap.products": return new JObject { ["Products"] = JArray.FromObject(Settings.Products) };
                case "iap.validateReceipt": return ValidateReceipt(u, Str(r, "ReceiptData"));
                case "call.keepalive":
                    var uuid = Str(r, "Uuid") ?? "";
                    foreach (var c in _calls.Where(c => c.Active && c.Uuid == uuid && (c.A?.User == u || c.B?.User == u)))
                        c.LastKeepAlive = DateTime.UtcNow;
                    return null;
                default: throw new ApiError("BAD_REQUEST", "UNKNOWN_ENDPOINT", "No endpoint " + endpoint);
            }
        }

        JObject Provision(JObject r)
        {
            var cred = Str(r, "Credential");
            if (string.IsNullOrEmpty(cred)) throw new ApiError("BAD_REQUEST", "MISSING_CREDENTIAL", "Credential is required");
            var u = NewUser("");
            u.Password = cred;
            u.PushToken = Str(r, "PushToken"); u.Platform = Str(r, "Platform");
            u.AppVersion = Str(r, "AppVersion"); u.Locale = Str(r, "Locale");
            Print($"Provisioned device {u.DeviceId}: user {u.Username} {string.Join(" ", new[] { u.Platform, u.AppVersion, u.Locale }.Where(x => !string.IsNullOrEmpty(x)))}".TrimEnd());
            return new JObject { ["DeviceId"] = u.DeviceId, ["Username"] = u.Username };
        }

        JObject Account(User u)
        {
            var o = new JObject
            {
                ["Name"] = u.Name, ["Balance"] = u.Balance, ["UseSystemCallerID"] = u.UseSystemCallerID,
                ["UserCallerID"] = u.UseSystemCallerID ? "" : u.UserCallerID, ["Numbers"] = JArray.FromObject(u.Numbers)
            };
            if (u.FreeCall) o["FreeCallAvailable"] = true;
            return o;
        }

        JObject SetCallerId(User u, bool useSystem, string number)
        {
            if (!useSystem && !u.Numbers.Any(n => n.PhoneNumber == number))
                throw ApiError.User("NUMBER_NOT_FOUND", "The caller id must be one of your verified numbers");
            u.UseSystemCallerID = useSystem;
            u.UserCallerID = useSystem ? "" : number;
            return Account(u);
        }

        JObject DeleteAlias(User u, string number)
        {
            if (u.Numbers.RemoveAll(n => n.PhoneNumber == number) == 0) throw ApiError.User("NUMBER_NOT_FOUND", "Not one of your numbers");
            if (u.UserCallerID == number) { u.UseSystemCallerID = true; u.UserCallerID = ""; }
            Print($"{u.Username} removed +{number}");
            return Account(u);
        }

        JObject AddAlias(User u, string country, string number, bool voice)
        {
            if (number.Length < 7) throw ApiError.User("INVALID_NUMBER", "Not a phone number");
            if (u.Numbers.Any(n => n.PhoneNumber == number)) throw ApiError.User("DUPLICATE", "Already one of your numbers");
            if (u.Numbers.Count >= MaxNumbers) throw ApiError.User("TOO_MANY_NUMBERS", $"At most {MaxNumbers} numbers");
            _pinRequests.TryGetValue(number, out int count);
            if (count >= MaxPinRequests) throw ApiError.User("TOO_MANY_CALLS", "Too many PIN requests for this number");
            _pinRequests[number] = count + 1;
            var pin = _rnd.Next(10000).ToString("D4");
            _pending[u.Username + "|" + number] = new PendingPin { Pin = pin, CountryCode = string.IsNullOrEmpty(country) ? CountryOf(number) : country };
            _lastPin[number] = pin;
            Print(voice ? $"Voice call to +{number}: your PIN is {string.Join(" ", pin.ToCharArray())}" : $"SMS to +{number}: your PIN is {pin}");
            return new JObject { ["PhoneNumber"] = number, ["VerifyVia"] = voice ? "voice" : "sms" };
        }

        JObject ConfirmAlias(User u, string country, string number, string pin)
        {
            var key = u.Username + "|" + number;
            if (!_pending.TryGetValue(key, out var p)) throw ApiError.User("NUMBER_NOT_FOUND", "No PIN was sent to this number");
            if (p.Pin != (pin ?? "").Trim())
            {
                if (++p.Failures < MaxPinFailures) throw ApiError.User("INCORRECT_PIN", "Wrong PIN");
                _pending.Remove(key);
                throw ApiError.User("TOO_MANY_FAILURES", "Too many wrong PINs; ask for a new one");
            }
            if (u.Numbers.Count >= MaxNumbers) throw ApiError.User("TOO_MANY_NUMBERS", $"At most {MaxNumbers} numbers");
            _pending.Remove(key);
            _pinRequests.Remove(number);
            Unverify(number);   // a number belongs to whoever verified it last
            u.Numbers.Add(new VerifiedNumber { CountryCode = string.IsNullOrEmpty(country) ? p.CountryCode : country, PhoneNumber = number });
            Print($"{u.Username} verified +{number}");
            return Account(u);
        }

        void Unverify(string number)
        {
            foreach (var o in _data.Users.Where(x => x.Numbers.RemoveAll(n => n.PhoneNumber == number) > 0))
                if (o.UserCallerID == number) { o.UseSystemCallerID = true; o.UserCallerID = ""; }
        }

        User OwnerOf(string number) => number == "" ? null : _data.Users.FirstOrDefault(x => x.Numbers.Any(n => n.PhoneNumber == number));

        static string Sha1(string s) => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();

        JObject MatchByHash(User u, JArray hashes)
        {
            var wanted = new HashSet<string>((hashes ?? new JArray()).Select(h => h.ToString().ToLowerInvariant()));
            var matches = new JObject();
            foreach (var o in _data.Users.Where(x => x != u))
                foreach (var n in o.Numbers)
                {
                    var h = Sha1(n.PhoneNumber);
                    if (wanted.Contains(h)) matches[h] = new JObject { ["Name"] = o.Name, ["AvatarUrl"] = null };
                }
            return new JObject { ["Matches"] = matches };
        }

        JObject ClaimInvite(User u, string code)
        {
            var owner = _data.Users.FirstOrDefault(x => x.InviteCode == code);
            if (owner == null || owner == u) throw ApiError.User("INVALID_CODE", "Not a code you can claim");
            if (u.ClaimedCode != null) throw ApiError.User("ALREADY_CLAIMED", "You already claimed an invite code");
            u.ClaimedCode = code;
            u.Balance += Settings.InviteCredit;
            owner.Balance += Settings.InviteCredit;
            Print($"{u.Username} claimed {owner.Username}'s invite code {code}: both credited {Settings.InviteCredit}");
            return new JObject { ["status"] = "success" };
        }

        /// <summary>The destination with the longest prefix of the number, or null.</summary>
        (Country country, Destination dest) Lookup(string number)
        {
            (Country, Destination) best = (null, null);
            int len = 0;
            foreach (var c in _countries)
                foreach (var d in c.Destinations)
                    foreach (var p in d.Prefixes)
                        if (p.Length > len && number.StartsWith(p)) { best = (c, d); len = p.Length; }
            return best;
        }

        string CountryOf(string number) => Lookup(number).country?.CountryCode ?? "";

        JObject RateSearch(User u, string number)
        {
            var d = Lookup(number).dest;
            if (d == null) throw ApiError.User("NO_ROUTE", "No route to +" + number);
            var res = new JObject { ["Amount"] = d.Amount };
            var owner = OwnerOf(number);
            if (owner != null && owner != u) res["Blob"] = owner.Blob;
            return res;
        }

        JObject RateSummary()
        {
            var rates = new JArray();
            foreach (var c in _countries.OrderBy(c => c.Name, StringComparer.Ordinal))
            {
                int Min(string type) => c.Destinations.Where(d => d.Type == type).Select(d => d.Amount).DefaultIfEmpty(0).Min();
                var dests = new JArray(c.Destinations.Select(d => new JObject { ["Name"] = d.Name, ["Amount"] = d.Amount }));
                rates.Add(new JObject
                {
                    ["Name"] = c.Name, ["CountryCode"] = c.CountryCode, ["Prefix"] = c.Prefix,
                    ["Mobile"] = Min("Mobile"), ["Landline"] = Min("Landline"), ["Destinations"] = dests
                });
            }
            return new JObject { ["Rates"] = rates };
        }

        JObject ValidateReceipt(User u, string receipt)
        {
            JObject p;
            try { p = JObject.Parse(receipt ?? ""); } catch (JsonException) { throw ApiError.User("UNPAID", "Unreadable receipt"); }
            var order = Str(p, "orderId");
            var product = Settings.Products.FirstOrDefault(x => x.ProductId == Str(p, "productId"));
            if (Str(p, "purchaseState") != "0" || product == null || string.IsNullOrEmpty(order) || _data.UsedOrders.Contains(order))
                throw ApiError.User("UNPAID", "The receipt is not an unused paid purchase of a known product");
            _data.UsedOrders.Add(order);
            u.Balance += product.Credits;
            Print($"Purchase {order}: {product.ProductId} credited {product.Credits} to {u.Username}, balance {u.Balance}");
            return new JObject { ["Balance"] = u.Balance };
        }
    }
}
