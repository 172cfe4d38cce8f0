/*
 * Carries what is needed to create a facial equipment: the entity itself, plus access IDs that the
 * handler turns into access records before saving.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.CriarEquipamentoFacial;

public record CriarEquipamentoFacialCommand : ICommand<EquipamentoFacial>
{
    public EquipamentoFacial equipamentoFacial { get; set; }
    /// <summary>
    /// These are IDs only; a null or empty list leaves the entity's Acessos as they arrived.
    /// </summary>
    public List<int> acessos { get; set; }

    /// <summary>
    /// Returns the wrapped entity unchanged as the entity to persist.
    /// </summary>
    public IBaseEntity ToEntity() => equipamentoFacial;
}
