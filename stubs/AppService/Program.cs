// Stand-in for the game's web service (the server is not available).
// Answers the five form posts of ZenlaRiaWebService.cs (AppSettings/*.php on appservice.example,
// reached through an HTTP proxy setting) and keeps its state in a small JSON data file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

const string DefaultUrl = "http://127.0.0.1:5080";

// The data file: APPSERVICE_DATA, or the copy beside the executable.
string dataPath = Environment.GetEnvironmentVariable("APPSERVICE_DATA") ?? Path.Combine(AppContext.BaseDirectory, "appservice.json");
AppData data = AppData.Load(dataPath);

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
string urls = builder.Configuration["urls"];
if (string.IsNullOrWhiteSpace(urls)) {
	urls = DefaultUrl;
	builder.WebHost.UseUrls(urls);
}
foreach (string url in urls.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)) {
	if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || uri.Host != "127.0.0.1") {
		Console.Error.WriteLine("AppService: refusing to listen on " + url + "; use http://127.0.0.1:<port>");
		return 1;
	}
}

WebApplication app = builder.Build();
object gate = new object();
Console.WriteLine("AppService: data file " + dataPath);

// Only the service's own host (as sent through the proxy) and direct local calls are answered.
app.Use(async (HttpContext context, RequestDelegate next) => {
	string host = (context.Request.Host.Host ?? string.Empty).ToLowerInvariant();
	if (host != "appservice.example" && host != "127.0.0.1" && host != "localhost") {
		context.Response.StatusCode = StatusCodes.Status404NotFound;
		return;
	}
	await next(context);
});

// 1. Settings: c = md5(appid + key).
app.MapPost("/AppSettings/index_v1.php", async (HttpRequest request) => {
	IFormCollection f = await request.ReadFormAsync();
	if (!data.Accepts(f, f["appid"] + data.key)) {
		return Xml("<appInfo><Status>ERROR</Status></appInfo>");
	}
	Settings s = data.settings;
	return Xml("<appInfo><main>" +
		"<isChartBoost>" + Esc(s.isChartBoost) + "</isChartBoost>" +
		"<isBanner>" + Esc(s.isBanner) + "</isBanner>" +
		"<isOtherGame>" + Esc(s.isOtherGame) + "</isOtherGame>" +
		"<LevelFullAdvFreq>" + Num(s.LevelFullAdvFreq) + "</LevelFullAdvFreq>" +
		"<FullAdvFreq>" + Num(s.FullAdvFreq) + "</FullAdvFreq>" +
		"<BannerFreq>" + Num(s.BannerFreq) + "</BannerFreq>" +
		"<isEnableRedeemV1>" + Esc(s.isEnableRedeemV1) + "</isEnableRedeemV1>" +
		"</main></appInfo>");
});

// 2. Promo code: c = md5(appid + key + code); signed answer.
app.MapPost("/AppSettings/redeem.php", async (HttpRequest request) => {
	IFormCollection f = await request.ReadFormAsync();
	if (!data.Accepts(f, f["appid"] + data.key + f["code"])) {
		return Signed(RedeemXml("ERROR", 0));
	}
	lock (gate) {
		string code = f["code"];
		if (!data.promoCodes.TryGetValue(code, out PromoCode promo) || promo.used) {
			return Signed(RedeemXml("PROMOCODE_ERROR", 0));
		}
		promo.used = true;
		data.Save(dataPath);
		return Signed(RedeemXml("OK", promo.coins));
	}
});

// 3. Prize per device: c = md5(appid + key + dID); signed answer.
app.MapPost("/AppSettings/redeem_v1.php", async (HttpRequest request) => {
	IFormCollection f = await request.ReadFormAsync();
	if (!data.Accepts(f, f["appid"] + data.key + f["dID"])) {
		return Signed(RedeemXml("ERROR", 0));
	}
	lock (gate) {
		if (!data.devicePrizes.TryGetValue(f["dID"], out DevicePrize prize) || prize.claimed) {
			return Signed(RedeemXml("NOPRIZE", 0));
		}
		prize.claimed = true;
		data.Save(dataPath);
		return Signed(RedeemXml("OK", prize.coins));
	}
});

// 4. Subscription: c = md5(appid + key + name + email + deviceid); one per device.
app.MapPost("/AppSettings/subscription.php", async (HttpRequest request) => {
	IFormCollection f = await request.ReadFormAsync();
	if (!data.Accepts(f, f["appid"] + data.key + f["name"] + f["email"] + f["deviceid"])) {
		return Xml(StatusXml("subscription", "ERROR"));
	}
	lock (gate) {
		foreach (Subscription known in data.subscriptions) {
			if (known.device == f["deviceid"]) {
				return Xml(StatusXml("subscription", "DUPLICATE"));
			}
		}
		data.subscriptions.Add(new Subscription { device = f["deviceid"], name = f["name"], email = f["email"] });
		data.Save(dataPath);
		return Xml(StatusXml("subscription", "OK"));
	}
});

// 5. Points: c = md5(appid + key + pointsQty + deviceid); the latest total per device is kept.
app.MapPost("/AppSettings/updatepoints.php", async (HttpRequest request) => {
	IFormCollection f = await request.ReadFormAsync();
	if (!data.Accepts(f, f["appid"] + data.key + f["pointsQty"] + f["deviceid"])
		|| !int.TryParse(f["pointsQty"], NumberStyles.Integer, CultureInfo.InvariantCulture, out int points)) {
		return Xml(StatusXml("updatepoints", "ERROR"));
	}
	lock (gate) {
		data.points[f["deviceid"]] = points;
		data.Save(dataPath);
		return Xml(StatusXml("updatepoints", "OK"));
	}
});

app.Run();
return 0;

static IResult Xml(string xml) => Results.Text(xml, "text/xml; charset=utf-8");

// The client checks md5(key + xml + key) against the part before the '|'.
IResult Signed(string xml) => Results.Text(AppData.Md5(data.key + xml + data.key) + "|" + xml, "text/plain; charset=utf-8");

static string StatusXml(string root, string status) => "<" + root + "><result><Status>" + status + "</Status></result></" + root + ">";

static string RedeemXml(string status, int coins) => status == "OK"
	? "<redeem><result><Status>OK</Status><pointQty>" + Num(coins) + "</pointQty><prizeType>1</prizeType></result></redeem>"
	: "<redeem><result><Status>" + status + "</Status><prizeType>0</prizeType></result></redeem>";

static string Esc(string value) => SecurityElement.Escape(value ?? string.Empty);

static string Num(int value) => value.ToString(CultureInfo.InvariantCulture);

class Settings {
	public string isChartBoost = "Y";
	public string isBanner = "Y";
	public string isOtherGame = "Y";
	public int LevelFullAdvFreq = 1;
	public int FullAdvFreq = 1;
	public int BannerFreq = 1;
	public string isEnableRedeemV1 = "Y";
}

class PromoCode {
	public int coins = 0;
	public bool used;
}

class DevicePrize {
	public int coins = 0;
	public bool claimed;
}

class Subscription {
	public string device;
	public string name;
	public string email;
}

class AppData {
	static readonly JsonSerializerOptions Options = new JsonSerializerOptions {
		IncludeFields = true, PropertyNameCaseInsensitive = true,
		WriteIndented = true, IndentCharacter = '\t', IndentSize = 1,
		Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping	// a plain local file: keep e-mail addresses readable
	};

	public string key = string.Empty;	// the shared secret (sID) the game signs with
	public string appid = string.Empty;	// when set, other appids are refused like a bad signature
	public Settings settings = new Settings();
	public Dictionary<string, PromoCode> promoCodes = new Dictionary<string, PromoCode>();
	public Dictionary<string, DevicePrize> devicePrizes = new Dictionary<string, DevicePrize>();
	public List<Subscription> subscriptions = new List<Subscription>();
	public Dictionary<string, int> points = new Dictionary<string, int>();

	public static AppData Load(string path) {
		AppData d = JsonSerializer.Deserialize<AppData>(File.ReadAllText(path), Options);
		// Promo codes are matched whatever their case.
		d.promoCodes = new Dictionary<string, PromoCode>(d.promoCodes, StringComparer.OrdinalIgnoreCase);
		return d;
	}

	public void Save(string path) {
		File.WriteAllText(path, JsonSerializer.Serialize(this, Options) + "\n");
	}

	public bool Accepts(IFormCollection f, string signedText) {
		if (!string.IsNullOrEmpty(appid) && f["appid"] != appid) return false;
		return string.Equals(f["c"], Md5(signedText), StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>As the game's SecurityHelper.Md5Sum: MD5 of the UTF-8 bytes, 32 lowercase hex digits.</summary>
	public static string Md5(string text) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
}
