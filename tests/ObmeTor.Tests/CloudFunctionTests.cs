/*
 * Exercises LicUtilityCl's cloud calls against a local HttpListener that replies with scripted
 * status codes and bodies and records each request body. The tests cover deserialising JSON into
 * the requested type, which failures the generic call retries, the fields SubmitClientInfo posts
 * from the static identity fields, and the result SubmitClientInfo gives after a server error.
 */
using System.Net;
using System.Net.Sockets;
using KaizenModel;
using Newtonsoft.Json.Linq;
using ObmeTor;

namespace ObmeTor.Tests
{
    public class CloudFunctionTests
    {
        /// <summary>
        /// An HttpListener on 127.0.0.1 that answers each request with the next of the given
        /// status codes and bodies, and keeps the bodies it was sent.
        /// </summary>
        private sealed class LoopbackServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly List<string> Requests = new List<string>();
            public readonly string Url;

            public LoopbackServer(params (int Status, string Body)[] answers)
            {
                // Binding a TcpListener to port 0 lets the system choose a free port. The probe is
                // stopped straight away so HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = $"http://127.0.0.1:{port}/api/";
                listener.Prefixes.Add(Url);
                listener.Start();
                // Answers are served strictly in order, one per request. Once the list is used up
                // the loop ends, and any further request gets no reply.
                Task.Run(async () =>
                {
                    foreach (var (status, body) in answers)
                    {
                        HttpListenerContext context = await listener.GetContextAsync();
                        using (var reader = new StreamReader(context.Request.InputStream))
                            lock (Requests) Requests.Add(reader.ReadToEnd());
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body);
                        context.Response.StatusCode = status;
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        // Closing the response is what sends it to the client.
                        context.Response.Close();
                    }
                });
            }

            /// <summary>
            /// Closing the listener also ends any GetContextAsync still waiting.
            /// </summary>
            public void Dispose() => listener.Close();
        }

        [Fact]
        public async Task GetReturnsTheServersJsonAsTheTypeAskedFor()
        {
            using (var server = new LoopbackServer((200, "{\"ResponseResult\":\"12\"}")))
            {
                // The server returns a JSON object, which the call deserialises into AzureResp, so
                // ResponseResult comes back as "12".
                AzureResp reply = await LicUtilityCl.CallAzureFunctionUsingHttpPollyGeneric<AzureResp>(server.Url + "GetCall", "");

                Assert.Equal("12", reply.ResponseResult);
            }
        }

        [Fact]
        public async Task GetRetriesAServerErrorButNotANotFound()
        {
            // With 503 then 200, the first reply fails and the call retries. It gets [1,2], and
            // the server has seen two requests.
            using (var server = new LoopbackServer((503, ""), (200, "[1,2]")))
            {
                Assert.Equal(new[] { 1, 2 }, await LicUtilityCl.CallAzureFunctionUsingHttpPollyGeneric<int[]>(server.Url + "GetCall", ""));
                Assert.Equal(2, server.Requests.Count);
            }
            // With 404 then 200, the call throws HttpRequestException after the first request, so
            // a not-found is not retried.
            using (var server = new LoopbackServer((404, ""), (200, "[1,2]")))
            {
                await Assert.ThrowsAsync<HttpRequestException>(() => LicUtilityCl.CallAzureFunctionUsingHttpPollyGeneric<int[]>(server.Url + "GetCall", ""));
                Assert.Single(server.Requests);
            }
        }

        [Fact]
        public async Task SubmitClientInfoPostsThisInstallationsDetails()
        {
            // SubmitClientInfo reads these shared static fields into the payload it posts, so they
            // are set before the call.
            LicUtilityCl.ProductName = "Product";
            LicUtilityCl.UniqueId = "ID";
            LicUtilityCl.UniqueIdUninc = "ID-UNINC";
            LicUtilityCl.ProductInstalledVersion = "1.2.3";
            LicUtilityCl.LicenseKey = "KEY";
            LicUtilityCl.IpAddress = "127.0.0.1";
            LicUtilityCl.MachineInfo = "MACHINE";
            using (var server = new LoopbackServer((200, "{\"ResponseResult\":\"1\"}")))
            {
                string result = await LicUtilityCl.SubmitClientInfo("client@example.com", "Works well", server.Url + LicUtilityCl.azFnUserFeedback);

                // "VALID" is the name of MagicString.VALID.
                Assert.Equal("VALID", result);
                JObject payload = JObject.Parse(Assert.Single(server.Requests));
                Assert.Equal("Product", (string)payload["ProductName"]);
                Assert.Equal("ID", (string)payload["UniqueId"]);
                Assert.Equal("ID-UNINC", (string)payload["UniqueIdUninc"]);
                Assert.Equal("1.2.3", (string)payload["ProductInstalledVersion"]);
                Assert.Equal("KEY", (string)payload["LicenseKey"]);
                Assert.Equal("127.0.0.1", (string)payload["IpAddress"]);
                Assert.Equal("MACHINE", (string)payload["MachineInfo"]);
                Assert.Equal("client@example.com", (string)payload["ClientEmail"]);
                Assert.Equal("Works well", (string)payload["Remark"]);
            }
        }

        [Fact]
        public async Task SubmitClientInfoIsValidAfterAServerErrorWithoutRetrying()
        {
            // The server answers the first request with 500, yet SubmitClientInfo returns "VALID"
            // and the queued 200 is never requested.
            using (var server = new LoopbackServer((500, ""), (200, "{\"ResponseResult\":\"1\"}")))
            {
                Assert.Equal("VALID", await LicUtilityCl.SubmitClientInfo("client@example.com", "", server.Url + LicUtilityCl.azFnUserFeedback));
                Assert.Single(server.Requests);
            }
        }
    }
}
