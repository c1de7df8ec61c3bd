/*
 * One server serves every test class in the "api" collection; it starts before the first of them
 * and is disposed after the last. Tests reach it only through the library's static settings.
 */
namespace VallaVo.Tests
{
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Builder;
    using ObsaNixApi;
    using Xunit;

    // Starts the ObsaNix API stand-in (stubs/ObsaNixApi) on a free loopback port and points the library at it.
    public class StandInFixture : IAsyncLifetime
    {
        public const string Key = "test_key";
        public const string Secret = "test_secret";

        private WebApplication app;

        public async Task InitializeAsync()
        {
            // Port 0 lets the OS pick a free port, and app.Urls gives the address actually bound
            // once StartAsync has returned. The key and secret match the constants that ErrorTests
            // uses to restore ApiSecret.
            app = StandIn.Build(new[] { "--urls", "http://127.0.0.1:0", "--key", Key, "--secret", Secret, "--Logging:LogLevel:Default=Warning" });
            await app.StartAsync();
            ObsaNix.ApiBase = app.Urls.First() + "/";
            ObsaNix.ApiKey = Key;
            ObsaNix.ApiSecret = Secret;
        }

        public async Task DisposeAsync()
        {
            await app.DisposeAsync();
        }
    }

    /// <summary>
    /// Sharing this fixture across the "api" classes also makes xUnit run their tests one at a
    /// time, which the count and paging checks rely on.
    /// </summary>
    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<StandInFixture>
    {
    }
}
