/*
 * Holds the input for updating a person as a command typed to Pessoa, along with related integer
 * lists, custom field settings and an optional MediatR notification.
 */
using MediatR;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Application.Interfaces;
using PeldeTor.Domain.Shared;
using Newtonsoft.Json;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.AtualizarPessoa;
public record AtualizarPessoaCommand() : ICommand<Pessoa>, IPublishEvent
{
    public string? ID { get; set; }
    public Pessoa? pessoa { get; set; }
    public List<int>? acessos { get; set; }
    public List<int>? areas { get; set; }
    public List<int>? veiculos { get; set; }
    public List<PessoaCampoConfig>? camposCustomizaveis { get; set; }
    public INotification? Event { get; set; }
    /// <summary>
    /// Returns the pessoa property as is, so the result is null when no pessoa was set.
    /// </summary>
    public IBaseEntity ToEntity() => pessoa;
}
