/*
 * Sends JSON license and model requests over HTTP POST and reads the reply as an AzureResp. The
 * string path goes from GetLicenseResultAsync into PostForResponseResultAsync and returns only
 * ResponseResult, while GetAzureModelResp returns the whole reply. Both wrap the request in a
 * retry policy around a circuit breaker, and both policies are built again on each call, so no
 * breaker state carries from one call to the next.
 */
using System.Management;
using System.Net.Http.Json;
using System.Security.Cryptography;
using KaizenModel;
using Polly;
using Polly.CircuitBreaker;
using Polly.Retry;
using System.Text;
using System.Text.Json;

namespace ObmeTor
{
    public static partial class LicUtilityCl
    {

        static async Task<string> GetLicenseResultAsync(string baseUrl, string apiPath, string requestJson)
        {
            string responseResult = string.Empty;
            try
            {
                // Only an HttpRequestException is retried, up to three more times, waiting
                // 2^attempt seconds: 2, 4, then 8 seconds.
                AsyncRetryPolicy retryPolicy = Policy.Handle<HttpRequestException>().WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));

                AsyncCircuitBreakerPolicy circuitBreakerPolicy = Policy.Handle<HttpRequestException>().CircuitBreakerAsync(
      exceptionsAllowedBeforeBreaking: 5, durationOfBreak: TimeSpan.FromSeconds(30));

                // Retry is the outer policy, so each retry passes through the breaker, which
                // counts every failure seen within this one call.
                var combinedPolicy = retryPolicy.WrapAsync(circuitBreakerPolicy);

                // The URL is plain concatenation, so baseUrl and apiPath must already join with
                // the right slash.
                responseResult = await combinedPolicy.ExecuteAsync(() => PostForResponseResultAsync(baseUrl + apiPath, requestJson));
            }
            catch (Exception)
            {
                throw;
            }

            return responseResult;
        }

        /// <summary>
        /// Posts requestJson to requestUrl through GetLicenseResultAsync, so its retry and circuit
        /// breaker apply, and returns the server's ResponseResult. The third argument is not used.
        /// </summary>
        static Task<string> PostPayloadAsync(string requestUrl, string requestJson, string unused)
            => GetLicenseResultAsync(requestUrl, string.Empty, requestJson);

        /// <summary>
        /// Sends requestJson as UTF-8 JSON and returns the reply's ResponseResult, or an empty
        /// string when the status is not a success; that case throws nothing and so is not retried.
        /// </summary>
        static async Task<string> PostForResponseResultAsync(string requestUrl, string requestJson)
        {
            string responseResult = string.Empty;
            using (HttpClient client = new HttpClient())
            {
                var content = new StringContent(requestJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(requestUrl, content);
                if (response.IsSuccessStatusCode)
                {
                    responseResult = (await response.Content.ReadFromJsonAsync<AzureResp>()).ResponseResult;
                }
            }

            return responseResult;
        }

        /// <summary>
        /// Unlike the string path, this returns the whole deserialized reply.
        /// </summary>
        static async Task<AzureResp> GetAzureModelResp(string baseUrl, string apiPath, string requestJson)
        {
            AsyncRetryPolicy retryPolicy = Policy.Handle<HttpRequestException>().WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));

            AsyncCircuitBreakerPolicy circuitBreakerPolicy = Policy.Handle<HttpRequestException>().CircuitBreakerAsync(
      exceptionsAllowedBeforeBreaking: 5, durationOfBreak: TimeSpan.FromSeconds(30));

            var combinedPolicy = retryPolicy.WrapAsync(circuitBreakerPolicy);

            return await combinedPolicy.ExecuteAsync(async () =>
            {
                var content = new StringContent(requestJson, Encoding.UTF8, "application/json");
                using var client = new HttpClient();
                using HttpResponseMessage response = await client.PostAsync(baseUrl + apiPath, content);
                // The status code is not checked, so any reply body is parsed as an AzureResp.
                return await response.Content.ReadFromJsonAsync<AzureResp>();
            });
        }
    }
}
