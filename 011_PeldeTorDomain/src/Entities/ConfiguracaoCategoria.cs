/*
 * Ties a category to a company and a department and carries the area and access link lists for
 * that pairing. Create assigns all three ids and both lists as given, and either list may be null.
 * Update copies the company, the department and both list references from another instance, but it
 * keeps this id_Categoria and key. The category of an existing instance therefore cannot be
 * changed through it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class ConfiguracaoCategoria : BaseEntity
    {
        public int id_ConfiguracaoCategoria { get; private set; }

        [Required]
        [ForeignKey("id_Categoria")]
        [Display(Name = "Categoria")]
        public int id_Categoria { get; private set; }


        [Required]
        [ForeignKey("id_Empresa")]
        [Display(Name = "Empresa")]
        public int id_Empresa { get; private set; }

        [Required]
        [ForeignKey("id_Departamento")]
        [Display(Name = "Departamento")]
        public int id_Departamento { get; private set; }

        public virtual IList<ConfiguracaoCategoriaArea> ConfiguracoesCategoriasAreas { get; set; }

        public virtual IList<ConfiguracaoCategoriaAcesso> ConfiguracoesCategoriasAcessos { get; set; }

        /// <summary>
        /// Stores the passed lists by reference, so later changes to those lists show up on this
        /// entity. A null list stays null.
        /// </summary>
        public static ConfiguracaoCategoria Create(
            int id_Categoria,
            int id_Empresa,
            int id_Departamento,
            IList<ConfiguracaoCategoriaArea>? areas,
            IList<ConfiguracaoCategoriaAcesso>? acessos
            )
        {
            return new ConfiguracaoCategoria
            {
                id_Categoria = id_Categoria,
                id_Empresa = id_Empresa,
                id_Departamento = id_Departamento,
                ConfiguracoesCategoriasAreas = areas,
                ConfiguracoesCategoriasAcessos = acessos
            };
        }

        public ConfiguracaoCategoria Update(ConfiguracaoCategoria configuracao)
        {
            id_Empresa = configuracao.id_Empresa;
            id_Departamento = configuracao.id_Departamento;
            // Assigns the other instance's list objects themselves instead of merging their items,
            // so both entities then share the same lists. A null list on the source clears the
            // links here.
            ConfiguracoesCategoriasAreas = configuracao.ConfiguracoesCategoriasAreas;
            ConfiguracoesCategoriasAcessos = configuracao.ConfiguracoesCategoriasAcessos;
            return this;
        }
    }
}
