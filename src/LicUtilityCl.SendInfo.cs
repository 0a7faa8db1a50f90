/*
 * Packs caller details together with identity and license values held in static members of this
 * class into a Payload, serializes it to JSON and posts it through PostPayloadAsync under the
 * given API method name. SendClientInfoAsync also stores the reply in the shared
 * LicenseCheckResponse field. Exceptions are caught and returned as MagicString values instead of
 * propagating.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using KaizenModel;

namespace ObmeTor
{

    public static partial class LicUtilityCl
    {
        static async Task<string> SendDeviceDetailsAsync(string detailsJson, string detailType, string clientEmail, string apiMethod)
        {
            try
            {
                // Takes the product, install version, license key, IP address and machine data
                // from the class's static state.
                string payload = JsonConvert.SerializeObject(new Payload()
                {
                    ProductName = LicUtilityCl.ProductName,
                    UniqueId = UniqueId,
                    ProductInstalledVersion = ProductInstalledVersion,
                    LicenseKey = LicenseKey,
                    IpAddress = IpAddress,
                    MachineInfo = MachineInfo,
                    DetailsJson = detailsJson,
                    DetailType = detailType,
                    ClientEmail = clientEmail
                });

                await PostPayloadAsync(apiMethod, payload, string.Empty);
                return MagicString.VALIDATION_ERROR.ToString();
            }
            catch (Exception)
            {
                return MagicString.VALIDATION_ERROR.ToString();
            }
        }

        static async Task<string> SendClientInfoAsync(string productName, string clientGuid, string clientEmail, string apiMethod)
        {
            try
            {
                // Unlike the device payload, this one sends no license key, installed version or
                // IP address.
                string payload = JsonConvert.SerializeObject(new Payload()
                {
                    MachineInfo = MachineInfo,
                    ProductName = productName,
                    UniqueId = UniqueId,
                    ClientGuid = clientGuid,
                    ClientEmail = clientEmail
                });

                return LicenseCheckResponse = await PostPayloadAsync(apiMethod, payload, string.Empty);
            }
            catch (Exception)
            {
                // Setting the field as well as the return value lets readers of
                // LicenseCheckResponse see the failure even if they ignore this result.
                LicenseCheckResponse = MagicString.NETWORK_ERROR.ToString();
                return MagicString.NETWORK_ERROR.ToString();
            }
        }
    }

}
