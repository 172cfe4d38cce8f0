/*
 * Creation request for a Departamento. ToEntity builds the entity from the description and active
 * flag through Departamento.Create.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.Departamentos.Commands.CriarDepartamentos
{
	public record CriarDepartamentoCommand : Interfaces.ICommand<Departamento>
	{
		public string dsc_Departamento {  get; set; } 
		public short ind_Ativo { get; set; }

		public IBaseEntity ToEntity()
		{
			return Departamento.Create(dsc_Departamento, ind_Ativo);
		}
	}
}
