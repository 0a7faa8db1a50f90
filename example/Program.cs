/*
 * Drives the licensing library from the command line. It fills LicUtilityCl's static identity
 * fields, posts feedback to the user-feedback function, reads back the stored payloads, prints the
 * flags of a LicenseFeatures and finally constructs the access-blocked form. The static fields
 * must be set before SubmitClientInfo runs, because it posts them.
 */
using System.Reflection;
using KaizenModel;

namespace ObmeTor.Example
{
    /// <summary>
    /// Uses the library as a host program would. Arguments: the cloud functions' base address,
    /// a client e-mail, a remark and a licence type.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The form constructed at the end needs a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Fewer than four arguments make this line throw IndexOutOfRangeException.
            string baseAddress = args[0], clientEmail = args[1], remark = args[2], licenseType = args[3];

            AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();
            LicUtilityCl.ProductName = assembly.Name;
            LicUtilityCl.ProductInstalledVersion = assembly.Version.ToString();
            LicUtilityCl.UniqueId = LicUtilityCl.GetUniqueIdForLicensing();
            LicUtilityCl.UniqueIdUninc = LicUtilityCl.GetUniqueIdForLicensingUninc();
            LicUtilityCl.MachineInfo = LicUtilityCl.GetMachineInfo();

            string url = baseAddress + LicUtilityCl.azFnUserFeedback;
            // GetAwaiter().GetResult() blocks until the call ends and rethrows its exception
            // directly rather than wrapped in an AggregateException.
            string result = LicUtilityCl.SubmitClientInfo(clientEmail, remark, url).GetAwaiter().GetResult();
            Console.WriteLine($"SubmitClientInfo: {result}");

            List<Payload> payloads = LicUtilityCl.CallAzureFunctionUsingHttpPollyGeneric<List<Payload>>(url, "").GetAwaiter().GetResult();
            // LastOrDefault with ?. prints an empty e-mail when the list has no payloads.
            Console.WriteLine($"{LicUtilityCl.azFnUserFeedback} holds {payloads.Count} payloads, the last from {payloads.LastOrDefault()?.ClientEmail}");

            var features = new LicenseFeatures(LicUtilityCl.ProductName, licenseType, null);
            Console.WriteLine($"IsPro: {features.IsPro}, IsPremium: {features.IsPremium}, IsFree: {features.IsFree}");

            new frmAccessBlocked(LicUtilityCl.UniqueId, LicUtilityCl.LicenseKey);
        }
    }
}
