/*
 * Carries the data for creating a person: the `Pessoa` itself plus optional ID lists for areas,
 * accesses and vehicles and a list of custom field settings, which the handler turns into related
 * entities.
 */
using MediatR;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.TVisit;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.CriarPessoa
{
    public record CriarPessoaCommand : ICommand<Pessoa>, IPublishEvent
    {
        public Pessoa pessoa { get; set; } = default!;
        /// <summary>
        /// A null or empty list leaves the matching collection on `pessoa` as the request sent it.
        /// </summary>
        public List<int>? areas { get; set; }
        public List<int>? acessos { get; set; }
        public List<int>? veiculos { get; set; }
        public List<PessoaCampoConfig>? camposCustomizaveis { get; set; }

        /// <summary>
        /// Stays null until the handler creates the person successfully.
        /// </summary>
        public INotification? Event { get; set; }

        public IBaseEntity ToEntity()
        {
            return pessoa;
        }
    }
}
