// Stand-in for the calling service's server: its settings, users, calls and rate table.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace SavvyServer
{
    /// <summary>Settings from server.json (beside the program); money in ten-thousandths, times in seconds.</summary>
    public class ServerSettings
    {
        public int Port { get; set; } = 5222;            // 0 picks a free port (see Server.Port)
        public string DataDir { get; set; }              // null keeps everything in memory only
        public int StartBalance { get; set; } = 20000;
        public bool FreeCall { get; set; } = true;       // new users get one free call
        public int InviteCredit { get; set; } = 10000;
        public double SetupDelaySeconds { get; set; } = 0.3;
        public double RingDelaySeconds { get; set; } = 2;
        public double NoAnswerTimeoutSeconds { get; set; } = 20;
        public double IncomingRingTimeoutSeconds { get; set; } = 20;
        public double BillingIntervalSeconds { get; set; } = 60;
        public bool EchoToConsole { get; set; } = true;
        public List<Product> Products { get; set; } = new List<Product>();

        public static ServerSettings Load(string path = null)
        {
            path = path ?? Path.Combine(AppContext.BaseDirectory, "server.json");
            return File.Exists(path) ? JsonConvert.DeserializeObject<ServerSettings>(File.ReadAllText(path)) : new ServerSettings();
        }
    }

    public class Product
    {
        public string ProductId { get; set; }
        public string Title { get; set; }
        public string Price { get; set; }
        public int Credits { get; set; }
    }

    public class VerifiedNumber
    {
        public string CountryCode { get; set; }
        public string PhoneNumber { get; set; }          // E.164 digits without '+'
        public string Ownership { get; set; } = "Verified";
    }

    public class User
    {
        public string Username { get; set; }
        public string Password { get; set; }             // the device's credential
        public int DeviceId { get; set; }
        public string Name { get; set; } = "";
        public int Balance { get; set; }
        public bool FreeCall { get; set; }
        public bool UseSystemCallerID { get; set; } = true;
        public string UserCallerID { get; set; } = "";
        public List<VerifiedNumber> Numbers { get; set; } = new List<VerifiedNumber>();
        public string Blob { get; set; }                 // opaque id used in a2a jids
        public string InviteCode { get; set; }
        public string ClaimedCode { get; set; }
        public List<string> Sats { get; set; } = new List<string>();
        public string PushToken { get; set; }
        public string Platform { get; set; }
        public string AppVersion { get; set; }
        public string Locale { get; set; }
        [JsonIgnore] internal Session Session;
        [JsonIgnore] public bool Online => Session != null;
    }

    /// <summary>One side of a call that an app session sees, under the id that session knows.</summary>
    public class Leg
    {
        internal Session Session;
        public User User { get; set; }
        public uint ClientId { get; set; }
        public string Jid { get; set; }                  // the remote jid as this side sees it
        public string Uuid { get; set; } = "";
    }

    public class Call
    {
        public int Id { get; set; }                      // server-wide id (console, tests)
        public string Direction { get; set; }            // "out" (placed by the app) or "in"
        public string From { get; set; }
        public string To { get; set; }
        public string State { get; set; } = "setup";     // setup, ringing, answered, ended
        public string Cause { get; set; } = "";
        public bool A2A { get; set; }
        public bool Free { get; set; }
        public int Rate { get; set; }
        public int Charged { get; set; }
        public string Uuid { get; set; } = "";
        public string Digits { get; set; } = "";         // DTMF received
        public bool Held { get; set; }
        public bool Muted { get; set; }
        public DateTime Started { get; set; }
        public DateTime? AnsweredAt { get; set; }
        public DateTime? EndedAt { get; set; }
        public DateTime LastKeepAlive { get; set; }
        public string Number { get; set; }               // pstn digits of the far end, if any
        public Leg A { get; set; }                       // the app side that placed or received it
        public Leg B { get; set; }                       // the called app user's side (a2a)
        public TimeSpan Talked => AnsweredAt == null ? TimeSpan.Zero : (EndedAt ?? DateTime.UtcNow) - AnsweredAt.Value;
        public bool Active => State != "ended";
    }

    public class Destination
    {
        public string Name { get; set; }
        public string Type { get; set; }                 // Landline or Mobile
        public int Amount { get; set; }
        public List<string> Prefixes { get; set; }
    }

    public class Country
    {
        public string Name { get; set; }
        public string CountryCode { get; set; }
        public string Prefix { get; set; }
        public List<Destination> Destinations { get; set; }
    }

    class RateTable { public List<Country> Countries { get; set; } }

    /// <summary>What is kept in DATA/server-data.json.</summary>
    class SavedData
    {
        public int NextUser { get; set; } = 1000;
        public int NextDevice { get; set; }
        public List<User> Users { get; set; } = new List<User>();
        public List<string> UsedOrders { get; set; } = new List<string>();
    }

    class ApiError : Exception
    {
        public string Type, Reason;
        public ApiError(string type, string reason, string message) : base(message) { Type = type; Reason = reason; }
        public static ApiError User(string reason, string message) => new ApiError("USER_ERROR", reason, message);
    }
}
