/*
 * Gathers the license and machine details held in LicUtilityCl's static members, adds the caller's
 * email and remark, serializes them to JSON and posts that to the given URL.
 */
#pragma warning disable CA1416 // Suppress warnings for platform-specific code
using KaizenModel;
using Newtonsoft.Json;

namespace ObmeTor
{
    public static partial class LicUtilityCl
    {
        // SENDS THE LICENSE INFO WITH THE CLIENT EMAIL AND REMARK TO THE GIVEN ADDRESS
        public static async Task<string> SubmitClientInfo(string clientEmail, string remark, string url)
        {
            // Static values are read when the call runs, so they reflect whatever was set before
            // it.
            var payload = new Payload()
            {
                ProductName = LicUtilityCl.ProductName,
                UniqueId = LicUtilityCl.UniqueId,
                ProductInstalledVersion = LicUtilityCl.ProductInstalledVersion,
                LicenseKey = LicUtilityCl.LicenseKey,
                IpAddress = LicUtilityCl.IpAddress,
                MachineInfo = LicUtilityCl.MachineInfo,
                UniqueIdUninc = LicUtilityCl.UniqueIdUninc,
                ClientEmail = clientEmail,
                Remark = remark
            };
            var payloadJson = JsonConvert.SerializeObject(payload);

            await PostPayloadAsync(url, payloadJson, "");

            // The post's reply is not read, so the VALID text is returned once the post completes
            // without throwing.
            return MagicString.VALID.ToString();
        }
    }
}
