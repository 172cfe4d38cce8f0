/*
 * Converts domain Acesso entities, alone, in a list, or wrapped in a Result, into AcessoModel
 * response objects; the controllers pass the Result overloads' output to ReturnResult. All three
 * overloads copy the same thirteen fields one to one, so a field added to AcessoModel has to be
 * set in each of them. The Result overloads keep StatusCode, Sucesso, Mensagens and Quantidade as
 * the handler set them and only convert Dados.
 */
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Requests.Acessos;
using PeldeTor.Presentation.Messages.Responses.Acessos;
using DomainAcesso = PeldeTor.Domain.Entities.Acesso;

namespace PeldeTor.Presentation.Mappers;

public static class AcessoMap
{
    /// <summary>
    /// Dados is mapped only when it is non-null, so a Result without an entity still comes out with
    /// its StatusCode and Mensagens intact and Dados null. AcessosController.Create builds its
    /// Location path from the unmapped result, not from this output.
    /// </summary>
    public static Result<AcessoModel> ToModel(this Result<DomainAcesso> Acesso)
    {
        return new Result<AcessoModel>
        {
            StatusCode = Acesso.StatusCode,
            Sucesso = Acesso.Sucesso,
            Mensagens = Acesso.Mensagens,
            Quantidade = Acesso.Quantidade,
            Dados = Acesso.Dados is not null ? new AcessoModel
            {
                ID = Acesso.Dados.id_Acesso,
                Descricao = Acesso.Dados.dsc_Acesso,
                Domingo = Acesso.Dados.ind_Domingo,
                Segunda = Acesso.Dados.ind_Segunda,
                Terca = Acesso.Dados.ind_Terca,
                Quarta = Acesso.Dados.ind_Quarta,
                Quinta = Acesso.Dados.ind_Quinta,
                Sexta = Acesso.Dados.ind_Sexta,
                Sabado = Acesso.Dados.ind_Sabado,
                Feriado = Acesso.Dados.ind_Feriado,
                DuplaEntrada = Acesso.Dados.ind_DuplaEntrada,
                HoraFinal = Acesso.Dados.hr_HoraFinal,
                HoraInicial = Acesso.Dados.hr_HoraInicial,
            } : null
        };
    }

    /// <summary>
    /// Quantidade is copied rather than recounted from Dados, so it keeps whatever the handler set.
    /// A null Dados stays null, while an empty Dados list maps to a new empty list.
    /// </summary>
    public static Result<List<AcessoModel>> ToModel(this Result<List<DomainAcesso>> Acesso)
    {
        return new Result<List<AcessoModel>>
        {
            StatusCode = Acesso.StatusCode,
            Sucesso = Acesso.Sucesso,
            Mensagens = Acesso.Mensagens,
            Quantidade = Acesso.Quantidade,
            Dados = Acesso.Dados is not null ?
                Acesso.Dados.Select(acesso => new AcessoModel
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
                    HoraFinal = acesso.hr_HoraFinal,
                    HoraInicial = acesso.hr_HoraInicial,
                }).ToList() : null
        };
    }

    /// <summary>
    /// Unlike the Result overloads, this one has no null check: a null list makes Enumerable.Select
    /// throw ArgumentNullException, so VisitantesMap tests each collection for null before calling
    /// it. It returns a new list, which is empty for an empty input.
    /// </summary>
    public static List<AcessoModel> ToModel(this List<DomainAcesso> acessos)
    {
        return acessos.Select(acesso => new AcessoModel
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
            HoraFinal = acesso.hr_HoraFinal,
            HoraInicial = acesso.hr_HoraInicial,
        }).ToList();
    }
}
