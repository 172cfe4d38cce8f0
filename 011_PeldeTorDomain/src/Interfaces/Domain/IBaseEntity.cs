/*
 * Requires a ShallowCopy method that returns object, so callers must cast the result.
 */
namespace PeldeTor.Domain.Interfaces.Domain
{
    public interface IBaseEntity
    {
        object ShallowCopy();
    }
}
