/*
 * Holds the fields entered to create an operator, and ToEntity passes them in order to
 * Operador.Create.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.CriarOperador
{
    public record CriarOperadorCommand : ICommand<Operador>
    {
        public string dsc_Nome { get; set; }
        public string dsc_Descricao { get; set; }
        public string dsc_Senha { get; set; }
        public short ind_Ativo { get; set; }
        public short? ind_Coacao { get; set; }
        public short? ind_TrocarSenha { get; set; }
        public short? ind_FuncaoAutomatica { get; set; }

        /// <summary>
        /// Field order matters here. The call relies on position, and the three nullable short
        /// flags sit next to each other, so swapping two of them would still compile.
        /// </summary>
        public IBaseEntity ToEntity()
        {
            return Operador.Create(dsc_Nome, dsc_Descricao, dsc_Senha, ind_Ativo, ind_Coacao, ind_TrocarSenha ,ind_FuncaoAutomatica);
        }
    }
}
