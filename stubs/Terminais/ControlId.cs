// Device stand-in for ControlID terminals (/*.fcgi). Placeholder: another helper writes the calls here.
namespace Terminais;

public static class ControlId
{
    public static void MapControlId(this WebApplication app)
    {
        // Empty until the ControlID calls are written.
    }
}
