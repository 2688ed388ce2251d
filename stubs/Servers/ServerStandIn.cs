// Stands in for the app's servers: sign-in, licence, purchases, currency rates and error reports, routed by path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Google.Protobuf;
using Proto;
using Calvalin.CoinKeeper.Logic;

namespace Calvalin.Servers
{
    /// <summary>
    /// Clients name fixed hosts and reach this server as their HTTP proxy, so requests are routed
    /// by path only. Accounts and error reports live in memory. The licence and billing parts never
    /// grant anything: every licence call answers LicenseNotFound and every purchase is unpaid.
    /// </summary>
    public class ServerStandIn
    {
        private const string ProtobufType = "application/x-google-protobuf";

        private class Account
        {
            public string Email;
            public string Password;
        }

        private class Offer
        {
            public int PurchaseId;
            public int Category;
            public string Name;
            public string Description;
            public int Price;
            public int PromoFlags;
            public string GooglePlayProductId;
            public int Order;
        }

        private readonly object _lock = new object();
        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Account> _sessions = new Dictionary<string, Account>();
        private readonly List<ErrorRequest> _errorReports = new List<ErrorRequest>();
        private readonly List<Offer> _offers = new List<Offer>();
        private readonly Dictionary<string, decimal> _usdRates = new Dictionary<string, decimal>();
        private HttpListener _listener;

        public ServerStandIn()
            : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.txt"))
        {
        }

        public ServerStandIn(string dataFile)
        {
            foreach (var line in File.ReadAllLines(dataFile))
            {
                var parts = line.Split('|');
                if (parts[0] == "offer" && parts.Length == 9)
                {
                    _offers.Add(new Offer
                    {
                        PurchaseId = int.Parse(parts[1]),
                        Category = int.Parse(parts[2]),
                        Name = parts[3],
                        Description = parts[4],
                        Price = int.Parse(parts[5]),
                        PromoFlags = int.Parse(parts[6]),
                        GooglePlayProductId = parts[7],
                        Order = int.Parse(parts[8])
                    });
                }
                else if (parts[0] == "rate" && parts.Length == 3)
                {
                    _usdRates[parts[1]] = decimal.Parse(parts[2], CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// The error reports received so far, oldest first.
        /// </summary>
        public List<ErrorRequest> ErrorReports
        {
            get
            {
                lock (_lock)
                {
                    return new List<ErrorRequest>(_errorReports);
                }
            }
        }

        public void Start(int port)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://+:" + port + "/");
            _listener.Start();
            var listener = _listener;
            new Thread(() => Listen(listener)) { IsBackground = true, Name = "ServerStandIn" }.Start();
        }

        public void Stop()
        {
            if (_listener != null)
            {
                _listener.Close();
                _listener = null;
            }
        }

        private void Listen(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(state => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var path = context.Request.Url.AbsolutePath;
                byte[] body;
                using (var input = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(input);
                    body = input.ToArray();
                }
                if (path == "/v1/public/yql")
                {
                    Reply(response, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(Rates(context.Request.QueryString["q"] ?? "")));
                }
                else if (path == "/Error/Add")
                {
                    AddErrorReport(body);
                    Reply(response, "text/plain", new byte[0]);
                }
                else
                {
                    var answer = Call(path, body);
                    if (answer == null)
                    {
                        response.StatusCode = 404;
                        Reply(response, "text/plain", Encoding.UTF8.GetBytes("Not found"));
                    }
                    else
                    {
                        Reply(response, ProtobufType, answer.ToByteArray());
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("server stand-in: " + e);
                response.StatusCode = 500;
                Reply(response, "text/plain", new byte[0]);
            }
        }

        private static void Reply(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>
        /// Answers the binary calls "/v7/{service}/{method}"; null means no such call.
        /// </summary>
        private Google.ProtocolBuffers.IMessageLite Call(string path, byte[] body)
        {
            switch (path)
            {
                case "/v7/Sync/Register":
                case "/v7/Sync/RegisterAndroid":
                    return Register(RegisterRequest.CreateBuilder().MergeFrom(body).BuildPartial());
                case "/v7/Sync/Login":
                case "/v7/Sync/LoginAndroid":
                    return Login(LoginRequest.CreateBuilder().MergeFrom(body).BuildPartial());
                case "/v7/Sync/RestorePassword":
                    return RestorePassword(RestoreRequest.CreateBuilder().MergeFrom(body).BuildPartial());
                case "/v7/Sync/ChangeAccountInfo":
                    return ChangeAccountInfo(ChangeAccountInfoRequest.CreateBuilder().MergeFrom(body).BuildPartial());
                case "/v7/Sync/Sync":
                    var sync = SyncRequest.CreateBuilder().MergeFrom(body).BuildPartial();
                    return SyncResult.CreateBuilder().SetResult(Result.LicenseNotFound).SetLastSyncTimestamp(sync.LastSyncTimestamp).Build();
                case "/v7/License/StartTrial":
                case "/v7/License/Verify":
                    return LicenseResult.CreateBuilder().SetResult(Result.LicenseNotFound).SetLicense(Google.ProtocolBuffers.ByteString.Empty).Build();
                case "/v7/License/GetPrices":
                    return PriceResult.CreateBuilder().SetResult(Result.LicenseNotFound).Build();
                case "/v7/License/UseShareBonus":
                    return ShareBonusResult.CreateBuilder().SetResult(Result.LicenseNotFound).Build();
                case "/v7/License/GetLicenseInfo":
                    return LicenseInfoResult.CreateBuilder().SetResult(Result.LicenseNotFound).Build();
                case "/v7/Purchase/GetAvailablePurchaseOffers":
                    return Offers(GetAvailablePurchaseOffersRequest.CreateBuilder().MergeFrom(body).BuildPartial());
                case "/v7/Purchase/ConfirmProto":
                    return ConfirmResult.CreateBuilder().SetResult(Result.Error).Build();
                case "/v7/Purchase/ConfirmAndroid":
                    var confirm = ConfirmAndroidRequest.CreateBuilder().MergeFrom(body).BuildPartial();
                    var unpaid = ConfirmAndroidResult.CreateBuilder();
                    foreach (var item in confirm.ItemsList)
                    {
                        unpaid.AddItems(AndroidResultItem.CreateBuilder().SetTransactionId(item.TransactionId).SetResult(Result.Error).Build());
                    }
                    return unpaid.Build();
                default:
                    return null;
            }
        }

        private LoginResult Register(RegisterRequest request)
        {
            lock (_lock)
            {
                if (_accounts.ContainsKey(request.Email))
                {
                    return LoginAnswer(Result.EmailExists, null);
                }
                var account = new Account { Email = request.Email, Password = request.Password };
                _accounts[account.Email] = account;
                return LoginAnswer(Result.OK, account);
            }
        }

        private LoginResult Login(LoginRequest request)
        {
            lock (_lock)
            {
                Account account;
                if (!_accounts.TryGetValue(request.Email, out account) || account.Password != request.Password)
                {
                    return LoginAnswer(Result.WrongCredential, null);
                }
                return LoginAnswer(Result.OK, account);
            }
        }

        private RestoreResult RestorePassword(RestoreRequest request)
        {
            lock (_lock)
            {
                var known = _accounts.ContainsKey(request.Email);
                return RestoreResult.CreateBuilder().SetResult(known ? Result.OK : Result.EmailNotExists).Build();
            }
        }

        /// <summary>
        /// An empty password keeps the current one. Older session keys stay valid, as the app keeps
        /// the one it has.
        /// </summary>
        private LoginResult ChangeAccountInfo(ChangeAccountInfoRequest request)
        {
            lock (_lock)
            {
                Account account;
                if (!_sessions.TryGetValue(request.SessionKey, out account))
                {
                    return LoginAnswer(Result.InvalidSessionKey, null);
                }
                Account other;
                if (_accounts.TryGetValue(request.Email, out other) && other != account)
                {
                    return LoginAnswer(Result.EmailExists, null);
                }
                _accounts.Remove(account.Email);
                account.Email = request.Email;
                _accounts[account.Email] = account;
                if (!string.IsNullOrEmpty(request.Password))
                {
                    account.Password = request.Password;
                }
                return LoginAnswer(Result.OK, account);
            }
        }

        private LoginResult LoginAnswer(Result result, Account account)
        {
            var sessionKey = "";
            if (account != null)
            {
                sessionKey = Guid.NewGuid().ToString("N");
                _sessions[sessionKey] = account;
            }
            return LoginResult.CreateBuilder().SetResult(result).SetSessionKey(sessionKey).Build();
        }

        private GetAvailablePurchaseOffersResult Offers(GetAvailablePurchaseOffersRequest request)
        {
            var answer = GetAvailablePurchaseOffersResult.CreateBuilder().SetResult(Result.OK);
            foreach (var offer in _offers.Where(o => request.Category == 0 || o.Category == request.Category))
            {
                answer.AddOffers(PurchaseOfferProto.CreateBuilder()
                    .SetPurchaseId(offer.PurchaseId)
                    .SetCategory(offer.Category)
                    .SetName(offer.Name)
                    .SetDescription(offer.Description)
                    .SetPrice(offer.Price)
                    .SetPromoFlags(offer.PromoFlags)
                    .SetGooglePlayProductId(offer.GooglePlayProductId)
                    .SetOrder(offer.Order)
                    .Build());
            }
            return answer.Build();
        }

        /// <summary>
        /// One rate element per pair "XXXYYY" named in the query, as YYY per XXX, named "XXX to YYY";
        /// a pair with a currency missing from the table is left out.
        /// </summary>
        private string Rates(string query)
        {
            var results = new XElement("results");
            var pairs = Regex.Matches(query, "\"([A-Z]{3})([A-Z]{3})\"").Cast<Match>().Select(m => m.Groups[1].Value + m.Groups[2].Value).Distinct();
            foreach (var pair in pairs)
            {
                string from = pair.Substring(0, 3), to = pair.Substring(3);
                if (_usdRates.ContainsKey(from) && _usdRates.ContainsKey(to))
                {
                    var rate = _usdRates[from] / _usdRates[to];
                    results.Add(new XElement("rate", new XAttribute("id", pair),
                        new XElement("Name", from + " to " + to),
                        new XElement("Rate", rate.ToString("0.##########", CultureInfo.InvariantCulture))));
                }
            }
            return new XDocument(new XElement("query", results)).ToString();
        }

        private void AddErrorReport(byte[] body)
        {
            var report = new ErrorRequest();
            var input = new CodedInputStream(body);
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10: report.AppName = input.ReadString(); break;
                    case 18: report.Version = input.ReadString(); break;
                    case 26: report.DeviceModel = input.ReadString(); break;
                    case 34: report.OsVersion = input.ReadString(); break;
                    case 42: report.Trace = input.ReadString(); break;
                    case 50: report.Name = input.ReadString(); break;
                    case 64: report.CreateDate = new DateTime(input.ReadInt64(), DateTimeKind.Utc); break;
                    default: input.SkipLastField(); break;
                }
            }
            lock (_lock)
            {
                _errorReports.Add(report);
            }
            Console.WriteLine("error report: {0} {1} on {2} {3} at {4:u}: {5}",
                report.AppName, report.Version, report.DeviceModel, report.OsVersion, report.CreateDate, report.Name);
        }
    }
}
