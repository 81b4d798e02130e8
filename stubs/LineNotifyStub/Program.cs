// Stand-in for the LINE Notify web API, for tests and the example only: it is not the real service.
// It listens on 127.0.0.1 and answers POST /api/notify as the service does for the calls that
// Line_Notify makes, and appends each accepted notification to a log file as one line:
// token <TAB> message [<TAB> picture file name <TAB> picture bytes].
// Usage: LineNotifyStub <port> <log file> <valid token>...

if (args.Length < 3)
{
    Console.Error.WriteLine("usage: LineNotifyStub <port> <log file> <valid token>...");
    return 2;
}

int port = int.Parse(args[0]);
string logFile = args[1];
var tokens = new HashSet<string>(args.Skip(2));
var logLock = new object();

var builder = WebApplication.CreateSlimBuilder();
builder.Logging.ClearProviders();
builder.WebHost.UseUrls("http://127.0.0.1:" + port);
var app = builder.Build();

app.MapPost("/api/notify", async (HttpContext context) =>
{
    string authorization = context.Request.Headers.Authorization.ToString();
    string token = authorization.StartsWith("Bearer ") ? authorization.Substring(7).Trim() : "";
    if (!tokens.Contains(token))
    {
        return Results.Json(new { status = 401, message = "Invalid access token" }, statusCode: 401);
    }
    if (!context.Request.HasFormContentType)
    {
        return Results.Json(new { status = 400, message = "message: must not be empty" }, statusCode: 400);
    }

    var form = await context.Request.ReadFormAsync();
    string message = form["message"].ToString();
    if (message.Length == 0)
    {
        return Results.Json(new { status = 400, message = "message: must not be empty" }, statusCode: 400);
    }

    string line = token + "\t" + message.Replace("\r", "\\r").Replace("\n", "\\n");
    var image = form.Files.GetFile("imageFile");
    if (image != null)
    {
        line += "\t" + image.FileName + "\t" + image.Length;
    }
    lock (logLock)
    {
        File.AppendAllText(logFile, line + Environment.NewLine);
    }
    return Results.Json(new { status = 200, message = "ok" });
});

app.Run();
return 0;
