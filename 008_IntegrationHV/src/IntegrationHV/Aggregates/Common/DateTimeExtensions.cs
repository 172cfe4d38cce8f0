namespace IntegrationHV.Aggregates.Common
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The local date and time in the form the device reads.
        /// </summary>
        public static string FormatDateTime(this DateTime data) => data.ToString("yyyy-MM-ddTHH:mm:ss");
    }
}
