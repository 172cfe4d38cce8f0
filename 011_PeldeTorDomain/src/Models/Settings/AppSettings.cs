namespace PeldeTor.Domain.Models.Settings
{
    /// <summary>
    /// Settings split into API and front-end parts, each left untyped; callers read their members
    /// by name.
    /// </summary>
    public class AppSettings
    {
        public dynamic APISettings { get; set; }
        public dynamic FrontSettings { get; set; }
    }
}
