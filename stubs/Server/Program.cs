// Stand-in for the lessons back-end (https://lessons.example): serves the routes the app calls
// from seed.json, and keeps the accounts, devices and transactions it is sent while it runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using VALTETIA.SharedLibrary.Data;

var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
var accounts = new ConcurrentDictionary<string, RegisterModel>(StringComparer.OrdinalIgnoreCase);
var devices = new ConcurrentDictionary<string, DeviceInfoData>();
var transactions = new ConcurrentDictionary<string, PaymentData>();

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls(Environment.GetEnvironmentVariable("VALTETIA_SERVER_URL") ?? "http://127.0.0.1:5080");
var app = builder.Build();

// The catalogue: every language, the code table, and the labels and lessons of the asked language.
app.MapGet("/manuallist/getaccessory2/{language}", (string language) =>
{
    var code = seed.Languages.Any(l => l.Code == language) ? language : "ENG";
    return new MultipleContentsData
    {
        LanguageDataList = seed.Languages,
        LanguageData = seed.Languages.First(l => l.Code == code),
        QuartersList = seed.Quarters.Where(q => q.Languages == code).ToList(),
        WeeksList = seed.Weeks.Where(w => w.Languages == code).ToList(),
        LessonsList = seed.Lessons.Where(l => l.Languages == code).ToList(),
        CodeTableDataList = seed.CodeTable,
        ContentsList = seed.Contents.Where(c => c.Languages == code).ToList()
    };
});

app.MapPost("/account/register", (RegisterModel model) =>
{
    if (string.IsNullOrWhiteSpace(model.Email) || string.IsNullOrEmpty(model.Password))
        return new Response { Status = "Failed", Message = "E-mail and password are required", Id = -1 };
    return accounts.TryAdd(model.Email, model)
        ? new Response { Status = "Success", Message = "Registered", Id = 0 }
        : new Response { Status = "Exists", Message = "This e-mail is already registered", Id = -3 };
});

app.MapPost("/account/login", (LoginModel model) =>
{
    if (model.Email == null || !accounts.TryGetValue(model.Email, out var account))
        return new Response { Status = "Failed", Message = "Unknown e-mail", Id = -2 };
    return account.Password == model.Password
        ? new Response { Status = "Success", Message = "Logged in", Id = 0 }
        : new Response { Status = "Failed", Message = "Wrong password", Id = -1 };
});

app.MapPost("/Account/RegisterDevice", (DeviceInfoData device) =>
{
    devices[device.DeviceId] = device;
    Console.WriteLine($"device registered: {device.DeviceId} ({devices.Count} in all)");
    return new Response { Status = "Ok", Message = "Device registered", Id = 200 };
});

app.MapPost("/Payment/recordtransaction", (PaymentData payment) =>
{
    payment.DateCreated = DateTime.Now;
    transactions[payment.PaymentRef] = payment;
    Console.WriteLine($"transaction recorded: {payment.PaymentRef} {payment.Amount} {payment.Currency} by {payment.OwnerEmail}");
    return new Response { Status = "Success", Message = "Recorded", Id = 0 };
});

// A payment is found only when a transaction was recorded with that reference; the e-mail the
// server identifies with the device is the transaction's owner, once that device is registered.
ResolvePaymentData Resolve(string reference, string deviceId)
{
    if (!transactions.TryGetValue(reference, out var payment))
        return new ResolvePaymentData { Reference = reference, DeviceID = deviceId, Status = false, StatusCode = "404", Message = "No transaction with this reference" };
    return new ResolvePaymentData
    {
        Email = payment.OwnerEmail,
        Amount = payment.Amount,
        Descrip = payment.Descrip,
        Category = payment.Category,
        Language = payment.Language,
        CYear = payment.CYear,
        Reference = payment.PaymentRef,
        LanguageLabel = seed.Languages.FirstOrDefault(l => l.Code == payment.Language)?.Descrip,
        PaymentDate = payment.DateCreated,
        DeviceID = deviceId,
        EmailIdentifiedWithDevice = devices.ContainsKey(deviceId) ? payment.OwnerEmail : null,
        Status = true,
        StatusCode = "200",
        Message = "Found"
    };
}

app.MapGet("/payment/resolvefailedmanualpayment/{reference}/{deviceId}", (string reference, string deviceId) => Resolve(reference, deviceId));
app.MapGet("/payment/resolvefailedmanualpayment2/{reference}/{deviceId}", (string reference, string deviceId) => Resolve(reference, deviceId));

app.MapGet("/home/retrieveprogramme", () => seed.Programmes);

app.Run();

class Seed
{
    public List<LanguagesData> Languages { get; set; }
    public List<QuartersLanguageData> Quarters { get; set; }
    public List<WeeksLanguageData> Weeks { get; set; }
    public List<LessonLanguageData> Lessons { get; set; }
    public List<CodeTableData> CodeTable { get; set; }
    public List<ContentsData> Contents { get; set; }
    public List<ProgrammeData> Programmes { get; set; }
}
