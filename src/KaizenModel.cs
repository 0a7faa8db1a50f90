namespace KaizenModel
{
    /// <summary>
    /// The reply of a cloud function.
    /// </summary>
    public class AzureResp
    {
        public string ResponseResult { get; set; }
    }

    public enum MagicString
    {
        VALID,
        VALIDATION_ERROR,
        NETWORK_ERROR
    }

    /// <summary>
    /// The JSON body posted to a cloud function.
    /// </summary>
    public class Payload
    {
        public string ProductName { get; set; }
        public string UniqueId { get; set; }
        public string UniqueIdUninc { get; set; }
        public string ProductInstalledVersion { get; set; }
        public string LicenseKey { get; set; }
        public string IpAddress { get; set; }
        public string MachineInfo { get; set; }
        public string ClientEmail { get; set; }
        public string ClientGuid { get; set; }
        public string DetailsJson { get; set; }
        public string DetailType { get; set; }
        public string Remark { get; set; }
    }
}
