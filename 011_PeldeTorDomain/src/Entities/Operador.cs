/*
 * Models an operator account with a name, a description, a password string and short-valued flags.
 * The account is created through Create and changed through two Update overloads and
 * AtualizarSenha. The Update overloads never touch the password, so AtualizarSenha is the only way
 * to change it after creation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class Operador : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Operador { get; private set; }

        [Required]
        [Display(Name = "Nome")]
        [StringLength(50)]
        public string dsc_Nome { get; private set; }

        [Display(Name = "Descricao")]
        [StringLength(200)]
        public string dsc_Descricao { get; private set; }

        /// <summary>
        /// The value is stored exactly as it is passed in. Nothing in this class transforms or
        /// checks it beyond the 255-character limit.
        /// </summary>
        [Required]
        [Display(Name = "Senha")]
        [StringLength(255)]
        public string dsc_Senha { get; private set; }

        [Display(Name = "Ativo")]
        public short ind_Ativo { get; private set; }

        [Display(Name = "Coacao")]
        public short? ind_Coacao { get; private set; }

        [Display(Name = "TrocarSenha")]
        public short? ind_TrocarSenha { get; private set; }

        [Display(Name = "FuncaoAutomatica")]
        public short? ind_FuncaoAutomatica { get; private set; }



        public virtual IList<FuncaoOperador> FuncoesOperador { get; set; }
        public virtual IList<LogOperacao> LogOperacoes { get; set; }
        public virtual IList<CategoriaOperador> CategoriasOperador { get; set; }

        /// <summary>
        /// Sets every scalar except the id, which stays 0 until assigned elsewhere. The password is
        /// taken as given.
        /// </summary>
        public static Operador Create(string nome, string descricao, string senha, short ativo, short? coacao, short? ind_TrocarSenha, short? ind_FuncaoAutomatica)
        {
            return new Operador
            {
                dsc_Nome = nome,
                dsc_Descricao = descricao,
                dsc_Senha = senha,
                ind_Ativo = ativo,
                ind_Coacao = coacao,
                ind_TrocarSenha = ind_TrocarSenha,
                ind_FuncaoAutomatica = ind_FuncaoAutomatica
            };
        }

        /// <summary>
        /// Overwrites the six descriptive fields. It leaves the password, the id and the navigation
        /// lists unchanged, and it returns the same instance so calls can be chained.
        /// </summary>
        public Operador Update(string nome, string descricao, short ativo, short? coacao, short? TrocarSenha, short? FuncaoAutomatica)
        {
            this.dsc_Nome = nome;
            this.dsc_Descricao = descricao;
            this.ind_Ativo = ativo;
            this.ind_Coacao = coacao;
            this.ind_TrocarSenha = TrocarSenha;
            this.ind_FuncaoAutomatica = FuncaoAutomatica;
            return this;
        }

        /// <summary>
        /// Copies the same six fields from another Operador. Its password, id and collections are
        /// ignored, so a detached copy can be applied without resetting the password.
        /// </summary>
        public Operador Update(Operador operador)
        {
            this.dsc_Nome = operador.dsc_Nome;
            this.dsc_Descricao = operador.dsc_Descricao;
            this.ind_Ativo = operador.ind_Ativo;
            this.ind_Coacao = operador.ind_Coacao;
            this.ind_TrocarSenha = operador.ind_TrocarSenha;
            this.ind_FuncaoAutomatica = operador.ind_FuncaoAutomatica;
            return this;
        }

        /// <summary>
        /// Clears the change-password flag together with the new password, so a flag of 1 becomes 0
        /// after any password change. A null flag also becomes 0.
        /// </summary>
        public void AtualizarSenha(string senha)
        {
            this.dsc_Senha = senha;
            this.ind_TrocarSenha = 0;
        }

        public Operador() { }
    }
}
