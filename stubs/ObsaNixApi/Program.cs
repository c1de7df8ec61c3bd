// Stand-in for the ObsaNix API server, which cannot be had here. It serves only the calls that the
// library under src/ makes, keeps what it is sent in memory and computes every answer from it.
// Start: dotnet run --project stubs/ObsaNixApi -- --urls http://127.0.0.1:PORT [--key KEY --secret SECRET]
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

// Builds an ASP.NET Core app that answers JSON requests from in-memory lists of card tokens,
// operations, customers and orders, which the route lambdas capture and which last as long as the
// app. Locations and terminals are read once from data.json beside the binary. A middleware
// compares the Authorization header with Basic credentials built from the key and secret settings,
// falling back to fixed defaults, and answers 401 on a mismatch. Successful replies are wrapped as
// success true with a result, and failures as success false with an error code and message.
await ObsaNixApi.StandIn.Build(args).RunAsync();

namespace ObsaNixApi
{
    public static class StandIn
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Configuration.AddEnvironmentVariables("OBSANIX_");
            var app = builder.Build();
            var auth = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(
                (app.Configuration["key"] ?? "test_key") + ":" + (app.Configuration["secret"] ?? "test_secret")));
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))!;
            var tokens = new HashSet<string>();
            var operations = new List<JsonObject>();
            var customers = new List<JsonObject>();
            var orders = new List<JsonObject>();

            app.Use(async (context, next) =>
            {
                if (context.Request.Headers.Authorization != auth)
                {
                    await Fail(401, "unauthorized", "Invalid API key or secret").ExecuteAsync(context);
                    return;
                }
                await next();
            });

            JsonObject NewOperation(JsonObject operation)
            {
                operation["transaction"] = Guid.NewGuid().ToString("N");
                operation["timestamp"] = DateTime.UtcNow.ToString("o");
                operations.Add(operation);
                return operation;
            }

            app.MapPost("/v1/token", async (HttpRequest request) =>
            {
                if (!Sealed(await Body(request))) return Fail(400, "invalid_request", "key and data must hold the encrypted card");
                var token = "tok_" + Guid.NewGuid().ToString("N");
                tokens.Add(token);
                return Ok(new JsonObject { ["token"] = token });
            });

            foreach (var (path, status) in new[] { ("/v1/payment/card", "captured"), ("/v1/payment/card/authorize", "authorized") })
            {
                app.MapPost(path, async (HttpRequest request) =>
                {
                    if (!Sealed(await Body(request))) return Fail(400, "invalid_request", "key and data must hold the encrypted charge");
                    var operation = NewOperation(new JsonObject
                    {
                        ["payment_method"] = "card",
                        ["authorization_code"] = Random.Shared.Next(100000, 1000000).ToString(),
                        ["status"] = status
                    });
                    return Ok(new JsonObject { ["recipe"] = operation.DeepClone() });
                });
            }

            app.MapPost("/v1/payment/card/{id}/capture", async (string id, HttpRequest request) =>
            {
                var operation = Find(operations, "transaction", id);
                if (operation == null) return NotFound("operation", id);
                if ((string?)operation["status"] != "authorized") return Fail(400, "invalid_status", "Only an authorized operation can be captured");
                var body = await Body(request);
                operation["status"] = "captured";
                operation["total"] = new JsonObject
                {
                    ["amount"] = ((double?)body?["amount"] ?? 0).ToString("0.00", CultureInfo.InvariantCulture),
                    ["currency"] = "MXN"
                };
                operation["reference"] = new JsonObject { ["number"] = (string?)body?["reference"] };
                return Ok(new JsonObject { ["recipe"] = operation.DeepClone() });
            });

            app.MapDelete("/v1/payment/card/{id}/void", (string id) =>
            {
                var operation = Find(operations, "transaction", id);
                if (operation == null) return NotFound("operation", id);
                var status = (string?)operation["status"];
                if (status == "void" || status == "reversed") return Fail(400, "invalid_status", "The operation is already " + status);
                operation["status"] = "void";
                return Ok(operation);
            });

            app.MapGet("/v1/operations/apply-reversal/{id}", (string id) =>
            {
                var operation = Find(operations, "transaction", id);
                if (operation == null) return NotFound("operation", id);
                if ((string?)operation["status"] != "captured") return Fail(400, "invalid_status", "Only a captured operation can be reversed");
                operation["status"] = "reversed";
                return Ok(operation);
            });

            app.MapGet("/v1/operations", (HttpRequest request) =>
                Ok(new JsonObject { ["total"] = operations.Count, ["operations"] = Page(operations, request.Query, out _, out _) }));

            app.MapGet("/v1/operations/{id}", (string id) =>
                Find(operations, "transaction", id) is { } operation ? Ok(operation) : NotFound("operation", id));

            app.MapPost("/v1/payment", async (HttpRequest request) =>
            {
                var body = await Body(request);
                if (body == null) return Fail(400, "invalid_request", "The body must be JSON");
                var operation = NewOperation(new JsonObject
                {
                    ["type"] = "payment",
                    ["total"] = body["total"]?.DeepClone(),
                    ["reference"] = body["reference"]?.DeepClone()
                });
                return Ok(new JsonObject { ["token"] = "tok_" + Guid.NewGuid().ToString("N"), ["transaction"] = (string?)operation["transaction"] });
            });

            app.MapPost("/v1/customer", async (HttpRequest request) =>
            {
                var body = await Body(request);
                var name = (string?)body?["name"];
                var email = (string?)body?["email"];
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(email)) return Fail(400, "invalid_request", "name and email are required");
                var customer = new JsonObject
                {
                    ["id"] = "cus_" + Guid.NewGuid().ToString("N"),
                    ["name"] = name,
                    ["email"] = email,
                    ["active"] = true,
                    ["date_create"] = DateTime.UtcNow.ToString("o"),
                    ["cards"] = new JsonArray()
                };
                customers.Add(customer);
                return Ok(customer);
            });

            app.MapGet("/v1/customer", (HttpRequest request) =>
            {
                var page = Page(customers, request.Query, out var limit, out var offset);
                return Ok(new JsonObject { ["total"] = customers.Count, ["limit"] = limit, ["offset"] = offset, ["customers"] = page });
            });

            app.MapGet("/v1/customer/{id}", (string id) =>
                Find(customers, "id", id) is { } customer ? Ok(customer) : NotFound("customer", id));

            app.MapPost("/v1/customer/{id}/cards", async (string id, HttpRequest request) =>
            {
                var customer = Find(customers, "id", id);
                if (customer == null) return NotFound("customer", id);
                var token = (string?)(await Body(request))?["token"];
                if (token == null || !tokens.Contains(token)) return Fail(400, "invalid_token", "The token was not issued by /v1/token");
                var card = new JsonObject { ["token"] = token };
                customer["cards"]!.AsArray().Add(card);
                return Ok(card);
            });

            app.MapGet("/v1/location", () => Ok(data["locations"]));
            app.MapGet("/v1/terminal", () => Ok(data["terminals"]));

            app.MapGet("/v1/order", () => Ok(new JsonArray(orders.Select(order => order.DeepClone()).ToArray())));

            app.MapGet("/v1/order/{id}", (string id) =>
                Find(orders, "id", id) is { } order ? Ok(order) : NotFound("order", id));

            app.MapPost("/v1/order", async (HttpRequest request) =>
            {
                var order = await Body(request);
                if (order == null) return Fail(400, "invalid_request", "The body must be JSON");
                order["id"] = "ord_" + Guid.NewGuid().ToString("N");
                order["status"] ??= "open";
                orders.Add(order);
                return Ok(order);
            });

            app.MapPut("/v1/order/{id}", async (string id, HttpRequest request) =>
            {
                var index = orders.FindIndex(order => (string?)order["id"] == id);
                if (index < 0) return NotFound("order", id);
                var order = await Body(request);
                if (order == null) return Fail(400, "invalid_request", "The body must be JSON");
                order["id"] = id;
                orders[index] = order;
                return Ok(order);
            });

            app.MapDelete("/v1/order/{id}", (string id) =>
            {
                var order = Find(orders, "id", id);
                if (order == null) return NotFound("order", id);
                orders.Remove(order);
                return Ok(order);
            });

            return app;
        }

        static IResult Ok(JsonNode? result) =>
            Results.Content("{\"success\":true,\"result\":" + (result?.ToJsonString() ?? "null") + "}", "application/json");

        static IResult Fail(int status, string code, string message) =>
            Results.Json(new { success = false, error = new { code, message } }, statusCode: status);

        static IResult NotFound(string what, string id) => Fail(404, "not_found", "No " + what + " " + id);

        static JsonObject? Find(List<JsonObject> list, string field, string id) => list.Find(item => (string?)item[field] == id);

        static JsonArray Page(List<JsonObject> all, IQueryCollection query, out int limit, out int offset)
        {
            offset = int.TryParse(query["offset"], out var o) ? o : 0;
            limit = int.TryParse(query["limit"], out var l) ? l : all.Count;
            return new JsonArray(all.Skip(offset).Take(limit).Select(item => item.DeepClone()).ToArray());
        }

        static async Task<JsonObject?> Body(HttpRequest request)
        {
            try
            {
                return JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync()) as JsonObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        // The stand-in has no private key: it checks that key is one 4096-bit RSA block and data whole AES blocks.
        static bool Sealed(JsonObject? body) =>
            Base64Length((string?)body?["key"]) == 512 && Base64Length((string?)body?["data"]) is > 0 and var n && n % 16 == 0;

        static int Base64Length(string? text)
        {
            var buffer = new byte[text?.Length ?? 0];
            return text != null && Convert.TryFromBase64String(text, buffer, out var written) ? written : -1;
        }
    }
}
