/*
 * Common base whose ShallowCopy returns a MemberwiseClone: field values are copied, while
 * referenced objects and lists are shared.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Domain.Entities;

public class BaseEntity : IBaseEntity
{
    public object ShallowCopy()
    {
        return this.MemberwiseClone();
    }
}
