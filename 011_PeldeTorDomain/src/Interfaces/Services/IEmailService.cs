namespace PeldeTor.Domain.Interfaces.Services
{
    /// <summary>
    /// E-mail sending; no member is called yet.
    /// </summary>
    public interface IEmailService
    {
    }
}
