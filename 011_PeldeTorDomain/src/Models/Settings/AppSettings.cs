namespace PeldeTor.Domain.Models.Settings
{
    /// <summary>
    /// Settings split into API and front-end parts, each left untyped.
    /// </summary>
    public class AppSettings
    {
        public object APISettings { get; set; }
        public object FrontSettings { get; set; }
    }
}
