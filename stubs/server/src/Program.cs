// Stand-in for the document server that the client talks to (can't be had)
using Server;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
Store.Open(builder.Configuration["data"] ?? "data", Path.Combine(AppContext.BaseDirectory, "seed.json"));

// 路径规整：去掉尾部空格（"multiusers/icon "）、合并重复的 "/"（"/os//user/icon"）
app.Use((ctx, next) =>
{
    string p = Uri.UnescapeDataString(ctx.Request.Path.Value ?? "/").TrimEnd();
    while (p.Contains("//")) p = p.Replace("//", "/");
    ctx.Request.Path = new PathString(p);
    return next(ctx);
});
app.UseRouting();
app.UseWebSockets();

// 各组接口：每组一个文件一个 Map，在此各登记一行
Socket.Map(app);
Login.Map(app);
Files.Map(app);
Transfer.Map(app);
Chat.Map(app); Groups.Map(app);
Share.Map(app);
Links.Map(app);
Tags.Map(app);
Approvals.Map(app);
Preview.Map(app);
Settings.Map(app);

app.Run();
