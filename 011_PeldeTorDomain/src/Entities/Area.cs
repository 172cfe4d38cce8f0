/*
 * Holds an area with a description of up to 200 characters, nullable active and anti-double-entry
 * flags, and a non-nullable external flag. Create builds a new instance, and both Update overloads
 * overwrite the four fields and return this; id_Area is never set here and stays 0 on a created
 * instance.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;

namespace PeldeTor.Domain.Entities
{
    public class Area : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Area { get; private set; }

        [Display(Name = "Descrição")]
        [StringLength(200)]
        public string dsc_Area { get; private set; }

        [Display(Name = "Ativo")]
        public short? ind_Ativo { get; private set; }

        [Display(Name = "AntiDuplaEntrada")]
        public short? ind_AntiDuplaEntrada { get; private set; }

        /// <summary>
        /// Unlike the other flags this one is a plain short, so callers must always pass a value
        /// and it defaults to 0.
        /// </summary>
        [Display(Name = "Externo")]
        public short ind_Externo { get; private set; }

        public virtual IList<Pessoa> Pessoas { get; set; }
        public virtual IList<LogAcesso> LogAcessos { get; set; }
        public virtual IList<AreaEquipamentoFacial> AreasEquipamentosFaciais { get; set; }
        public virtual IList<ConfiguracaoCategoriaArea> ConfiguracoesCategoriasAreas { get; set; }

        public static Area Create(string descricao, short? ativo, short? antiduplaEntrada, short ind_Externo)
        {
            return new Area
            {
                dsc_Area = descricao,
                ind_Ativo = ativo,
                ind_AntiDuplaEntrada = antiduplaEntrada,
                ind_Externo = ind_Externo
            };
        }

        public Area Update(string descricao, short? ativo, short? antiduplaEntrada, short Externo)
        {
            dsc_Area = descricao;
            ind_Ativo = ativo;
            ind_AntiDuplaEntrada = antiduplaEntrada;
            ind_Externo = Externo;
            return this;
        }

        /// <summary>
        /// Copies only the four data fields; id_Area and the navigation lists are kept, and a null
        /// area throws.
        /// </summary>
        public Area Update(Area area)
        {
            dsc_Area = area.dsc_Area;
            ind_Ativo = area.ind_Ativo;
            ind_AntiDuplaEntrada = area.ind_AntiDuplaEntrada;
            ind_Externo = area.ind_Externo;
            return this;
        }
    }
}
