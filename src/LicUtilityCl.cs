/*
 * Supplies licensing helpers that share static state: remote function names, this machine's
 * identity and the latest license results. A machine description and a hashed machine identity are
 * built from Environment values. The generic helper sends a GET to a URL with retries, then turns
 * the JSON reply into the requested type. The fields start empty or false and are filled in by
 * callers.
 */
using KaizenModel;
using Polly;
using System.Management;
using System.Net.Http.Json;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace ObmeTor
{
    public static partial class LicUtilityCl
    {
        /// <summary>
        /// Names of remote functions, kept as plain strings. They are not readonly, so any code can
        /// reassign them.
        /// </summary>
        public static string azFnLicCheck = "LicCheck", 
            azFnDetailedUsage = "SetMetaDetailedV1", 
            azFnProductActivation = "AddActivation", 
            azFnUsage = "SetMetaV1", 
            azFnTextToSpeech = "TextToSpeech", 
            azFnCreditCheck = "CreditCheck", 
            azFnImproveText = "ImproveText", 
            azFnTranslateText = "TranslateText", 
            azFnCreateProductScript = "CreateProductScript", 
            azFnSendMail = "SendMail", 
            azFnSendMailProtect = "UuidtSwjrw1", 
            azFnSendMailProtectMoreImage = "ActivationRequest", 
            azFnGetProdVer = "GetProdVerSent", 
            azFnWelcomeAmac = "WelcomeAmacSent", 
            azFnUserWelcome = "UserWelcomeSent", 
            azFnUserWelcomeProtect = "UserWelcomeProtectSent", 
            azFnUserWelcomeOcr = "UserWelcomeOcrSent", 
            azFnUserWelcomeKamac = "UserWelcomeKamacSent", 
            azFnAddToZalrevioAppsContactList = "AddToZalrevioAppsContactList", 
            azFnBuyList = "BuyList", 
            azFnGetCall = "GetCall", 
            azFnGetProdVersion = "Wf6r6411xy", 
            azFnUserContactFormWebsite = "UserContactFormWebsite",
            azFnUserFeedback = "UserFeedbackSent",
            azFnUserFeedbackWebsite = "UserFeedbackWebsite",
            azFnUserRegisterForUpdates = "RegisterForUpdatesSent",
            azFnUserRegisterForUpdatesWebsite = "UserRegisterForUpdatesWebsite",
            azFnTextToSpeechOnetime = "TextToSpeechOnetime",
            azFnInsertOtp = "InsertOtp",
            azFnVerifyOtp = "VerifyOtp",
            azFnWebsiteCategory = "WebsiteCategory",
            azFnRedisIpInfo = "RedisIpInfo",
            azFnUpsertUserLicenseV2 = "UpsertUserLicenseV2",
            azFnLicCheckV2 = "LicCheckV2",
            azFnInsertOtpV2 = "InsertOtpV2",
            azFnVerifyOtpV2 = "VerifyOtpV2",
            azFnTrackUninstallV2 = "TrackUninstallV2",
            azFnRevokeLicenseV2 = "RevokeLicenseV2";
            
        /// <summary>
        /// These start as empty strings, not null. Being static, one copy is shared by every caller
        /// in the process.
        /// </summary>
        public static string UniqueId = "", UniqueIdUninc = "", MachineInfo = "", IpAddress = "", ClientEmail = "", LicenseKey = "", ProductName = "", ProductInstalledVersion = "",
            LicenseCheckResponse = "", LicenseTypeFromServer = "";
        /// <summary>
        /// Null means no expiry date has been recorded.
        /// </summary>
        public static DateTime? LicenseValidUptoFromServer;
        /// <summary>
        /// Stays false until some caller records that a check got a reply from the server.
        /// </summary>
        public static bool LastCheckReachedServer = false;

        /// <summary>
        /// Describes this machine: its name, operating system and processor count.
        /// </summary>
        public static string GetMachineInfo()
            => $"{Environment.MachineName}; {Environment.OSVersion}; {Environment.ProcessorCount} processors";

        /// <summary>
        /// This machine's identity, from values that stay the same between runs, before hashing.
        /// </summary>
        public static string GetUniqueIdForLicensingUninc()
            => $"{Environment.MachineName}|{Environment.OSVersion.Platform}|{Environment.Is64BitOperatingSystem}|{Environment.ProcessorCount}";

        /// <summary>
        /// The upper-case hex SHA-256 of GetUniqueIdForLicensingUninc.
        /// </summary>
        public static string GetUniqueIdForLicensing()
        {
            // The using block disposes the hash object once the digest is read.
            using (SHA256 sha = SHA256.Create())
            {
                // The identity string is encoded as UTF-8 before hashing, so the same machine
                // values always give the same 32-byte digest.
                byte[] hash = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(GetUniqueIdForLicensingUninc()));
                // BitConverter writes bytes as dash-separated upper-case hex, for example bytes
                // 0xAB,0x01 become "AB-01" and then "AB01". A full digest gives 64 characters.
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        /// <summary>
        /// Azure function call with get method and retries
        /// </summary>
        public static async Task<T> CallAzureFunctionUsingHttpPollyGeneric<T>(string url, string data, string subscriptionKey = "")
        {
            // A retry is triggered by an HttpRequestException or by a status of 500 or above or
            // 408. RetryAsync(3) allows at most four attempts in total. A timeout from the
            // 60-second limit surfaces as TaskCanceledException, which is not handled here, so it
            // is not retried.
            var handler = Policy
                    .Handle<HttpRequestException>()
                    .OrResult<HttpResponseMessage>(httpMessageResp => (int)httpMessageResp.StatusCode >= 500 || httpMessageResp.StatusCode == System.Net.HttpStatusCode.RequestTimeout)
                    .OrResult(httpMessageResp => httpMessageResp.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                    .RetryAsync(3, onRetry: (resp, retryCount, context) =>
                    {
                        // Log the retry attempt
                        Console.WriteLine($"Attempt {retryCount}");
                    });

            // Each call creates its own client and disposes it when the method returns.
            using var client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(60);

            using HttpResponseMessage response = await handler.ExecuteAsync(() => client.GetAsync(url));        
            // If every retry still fails, or the status is a non-retried error such as 404, this
            // throws.
            response.EnsureSuccessStatusCode();
            
            string jsonResult = await response.Content.ReadAsStringAsync();

            
            // A JSON body of null yields the default of T instead of throwing.
            return JsonConvert.DeserializeObject<T>(jsonResult);
        }
        
    }
}
