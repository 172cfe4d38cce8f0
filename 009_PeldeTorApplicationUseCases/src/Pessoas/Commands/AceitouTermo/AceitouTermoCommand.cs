/*
 * Command marking a term as accepted by the person identified by PIN. PIN carries JsonIgnore, so
 * Newtonsoft serialization skips it and callers must set it directly.
 */
using Newtonsoft.Json;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.AceitouTermo;
#nullable disable
public record AceitouTermoCommand : ICommand
{
    [JsonIgnore] 
    public string PIN { get; set; }
    
    public IBaseEntity ToEntity()
    {
        throw new NotImplementedException();
    }
}
