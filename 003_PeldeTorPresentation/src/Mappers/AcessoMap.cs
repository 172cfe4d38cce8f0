using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Acessos;

namespace PeldeTor.Presentation.Mappers
{
    public static class AcessoMap
    {
        /// <summary>
        /// Only the PIN argument and the model's day, holiday, double-entry and hour values reach
        /// Acesso.Create; the model's ID and Descricao are not passed.
        /// </summary>
        public static Acesso ToDomain(this AcessoModel acesso, string PIN)
        {
            return Acesso.Create(PIN, acesso.Domingo, acesso.Segunda, acesso.Terca, acesso.Quarta, acesso.Quinta, acesso.Sexta, acesso.Sabado, acesso.Feriado, acesso.DuplaEntrada, acesso.HoraInicial, acesso.HoraFinal);
        }

        /// <summary>
        /// Maps each ind_ flag and hr_ field to its model property; this field list is repeated in
        /// every ToModel overload below, so a new field must be added to all four to keep them in
        /// step.
        /// </summary>
        public static AcessoModel ToModel(this Acesso acesso)
        {
            return new()
            {
                ID = acesso.id_Acesso,
                Descricao = acesso.dsc_Acesso,
                Domingo = acesso.ind_Domingo,
                Segunda = acesso.ind_Segunda,
                Terca = acesso.ind_Terca,
                Quarta = acesso.ind_Quarta,
                Quinta = acesso.ind_Quinta,
                Sexta = acesso.ind_Sexta,
                Sabado = acesso.ind_Sabado,
                Feriado = acesso.ind_Feriado,
                DuplaEntrada = acesso.ind_DuplaEntrada,
                HoraInicial = acesso.hr_HoraInicial,
                HoraFinal = acesso.hr_HoraFinal
            };
        }

        /// <summary>
        /// Select throws when the list itself is null, unlike the Result overloads, which check the
        /// payload first; an empty list gives an empty list.
        /// </summary>
        public static List<AcessoModel> ToModel(this List<Acesso> acessos)
        => acessos.Select(acesso => new AcessoModel()
        {
            ID = acesso.id_Acesso,
            Descricao = acesso.dsc_Acesso,
            Domingo = acesso.ind_Domingo,
            Segunda = acesso.ind_Segunda,
            Terca = acesso.ind_Terca,
            Quarta = acesso.ind_Quarta,
            Quinta = acesso.ind_Quinta,
            Sexta = acesso.ind_Sexta,
            Sabado = acesso.ind_Sabado,
            Feriado = acesso.ind_Feriado,
            DuplaEntrada = acesso.ind_DuplaEntrada,
            HoraInicial = acesso.hr_HoraInicial,
            HoraFinal = acesso.hr_HoraFinal
        }).ToList();

        /// <summary>
        /// A null Dados stays null instead of throwing, so a Result carrying only StatusCode and
        /// Mensagens keeps those fields and gets no payload.
        /// </summary>
        internal static Result<AcessoModel> ToModel(this Result<Acesso> acesso)
        {
            return new Result<AcessoModel>()
            {
                StatusCode = acesso.StatusCode,
                Dados = acesso.Dados != null ? new AcessoModel()
                {
                    ID = acesso.Dados.id_Acesso,
                    Descricao = acesso.Dados.dsc_Acesso,
                    Domingo = acesso.Dados.ind_Domingo,
                    Segunda = acesso.Dados.ind_Segunda,
                    Terca = acesso.Dados.ind_Terca,
                    Quarta = acesso.Dados.ind_Quarta,
                    Quinta = acesso.Dados.ind_Quinta,
                    Sexta = acesso.Dados.ind_Sexta,
                    Sabado = acesso.Dados.ind_Sabado,
                    Feriado = acesso.Dados.ind_Feriado,
                    DuplaEntrada = acesso.Dados.ind_DuplaEntrada,
                    HoraInicial = acesso.Dados.hr_HoraInicial,
                    HoraFinal = acesso.Dados.hr_HoraFinal
                } : null,
                Mensagens = acesso.Mensagens,
                Sucesso = acesso.Sucesso,
                Quantidade = acesso.Quantidade
            };
        }

        /// <summary>
        /// Same payload rule as the single-item overload: null data stays null, and a non-null list
        /// is mapped item by item in its original order.
        /// </summary>
        internal static Result<List<AcessoModel>> ToModel(this Result<List<Acesso>> acessos)
        {
            return new Result<List<AcessoModel>>()
            {
                StatusCode = acessos.StatusCode,
                Dados = acessos.Dados == null ? null : acessos.Dados.Select(a => new AcessoModel()
                {
                    ID = a.id_Acesso,
                    Descricao = a.dsc_Acesso,
                    Domingo = a.ind_Domingo,
                    Segunda = a.ind_Segunda,
                    Terca = a.ind_Terca,
                    Quarta = a.ind_Quarta,
                    Quinta = a.ind_Quinta,
                    Sexta = a.ind_Sexta,
                    Sabado = a.ind_Sabado,
                    Feriado = a.ind_Feriado,
                    DuplaEntrada = a.ind_DuplaEntrada,
                    HoraInicial = a.hr_HoraInicial,
                    HoraFinal = a.hr_HoraFinal
                }).ToList(),
                Mensagens = acessos.Mensagens,
                Sucesso = acessos.Sucesso,
                Quantidade = acessos.Quantidade
            };
        }
    }
}
