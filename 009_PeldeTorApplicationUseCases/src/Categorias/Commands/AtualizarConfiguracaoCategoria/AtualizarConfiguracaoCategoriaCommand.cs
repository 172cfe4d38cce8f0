/*
 * Holds the input for updating a category configuration. ToEntity turns the category, company and
 * department ids into a new ConfiguracaoCategoria, and turns each area id and access id into its
 * own child entity.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.AtualizarConfiguracaoCategoria
{
    public class AtualizarConfiguracaoCategoriaCommand : Interfaces.ICommand<ConfiguracaoCategoria>
    {
        public int ID { get; set; }
        public int id_Categoria { get; set; }
        public int id_Empresa { get; set; }
        public int id_Departamento { get; set; }
        /// <summary>
        /// A null areas or acessos list stays null through the ?. in ToEntity, so Create gets null.
        /// An empty list gives an empty child list.
        /// </summary>
        public List<int>? areas { get; set; }
        public List<int>? acessos { get; set; }

        public IBaseEntity ToEntity()
        {
            // Each child is created with 0 as its first argument and the list value as its second.
            return ConfiguracaoCategoria.Create(id_Categoria,
                                                id_Empresa,
                                                id_Departamento,
                                                areas?.Select(a => ConfiguracaoCategoriaArea.Create(0, a)).ToList(),
                                                acessos?.Select(a => ConfiguracaoCategoriaAcesso.Create(0, a)).ToList());
        }
    }
}
