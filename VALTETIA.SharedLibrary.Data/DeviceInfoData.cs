namespace VALTETIA.SharedLibrary.Data
{
    /// <summary>
    /// The details of a device that the app registers with the server.
    /// </summary>
    public class DeviceInfoData
    {
        public string DeviceId { get; set; }
        public string Manufacturer { get; set; }
        public string DeviceName { get; set; }
        public string DeviceType { get; set; }
        public string Idiom { get; set; }
        public string Model { get; set; }
        public string Platform { get; set; }
        public string Version { get; set; }
    }
}
