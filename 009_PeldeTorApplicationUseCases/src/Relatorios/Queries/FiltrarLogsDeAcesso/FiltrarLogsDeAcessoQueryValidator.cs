/*
 * Validates a request to filter access logs. The operator must have read permission on reports,
 * date and hour ranges must not run backwards, a given area must exist, and company, department
 * and category filters must be semicolon-separated integer lists. Each optional field is checked
 * only when present, so a request with no filters is judged by the permission rule alone.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Areas;
using PeldeTor.Domain.DomainMessages.Errors.Relatorios;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.FiltrarLogsDeAcesso;

public class FiltrarLogsDeAcessoQueryValidator : AbstractValidator<FiltrarLogsDeAcessoQuery>
{
    public FiltrarLogsDeAcessoQueryValidator(IOperadoresRepository operadoresRepository, IAreasRepository areasRepository)
    {
        // The permission lookup ignores the request and depends only on the current operator,
        // whose details also go into the error message.
        RuleFor(r => r)
            .MustAsync(async (relatorio, _) => 
                await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Relatorios))
            .WithMessage(r => RelatoriosErrors.NaoPodeVerRelatorios(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);

        // Equal dates pass, so a single-day report is allowed; a missing date leaves that end open.
        RuleFor(r => r)
            .Must((relatorio, _) => relatorio.dataInicial == null || relatorio.dataFinal == null
                || relatorio.dataInicial.CompareTo(relatorio.dataFinal) <= 0)
            .WithMessage(r => RelatoriosErrors.DataFinalNaoPodeSerMenorQueInicial())
            .WithSeverity(Severity.Error);

        // Runs only when both hours are set, so an open-ended hour range passes; as with the
        // dates, equal hours pass.
        When(r => r.horaInicial != null && r.horaFinal != null, () =>
        {
            RuleFor(r => r)
                .Must((relatorio, _) => 
                    relatorio.horaInicial !.CompareTo(relatorio.horaFinal) <= 0)
                .WithMessage(r => RelatoriosErrors.HoraFinalNaoPodeSerMenorQueInicial())
                .WithSeverity(Severity.Error);
        });
        
        // An area id is rejected when the repository lookup for it returns null.
        When(r => r.area.HasValue, () =>
        {
            RuleFor(r => r.area)
                .MustAsync(async (area, _) =>
                    await areasRepository.GetByIdAsync(area, _) != null)
                .WithMessage(r => AreasErrors.AreaNaoEncontrada(r.area))
                .WithSeverity(Severity.Error);
        });

        // Every piece between semicolons must parse as an int: "3;7;12" passes, while "3;x",
        // "3;;7" and a trailing ";" fail, because int.TryParse rejects empty pieces.
        When(r => r.id_Empresa != null, () =>
        {
            RuleFor(r => r.id_Empresa)
                .Must((request, empresas) => 
                    empresas!.Split(';').All(id => int.TryParse(id, out _))) 
                .WithMessage(r => RelatoriosErrors.EmpresasFormatoInvalido())
                .WithSeverity(Severity.Error);
        });
        
        // Department ids use the same semicolon-separated integer format.
        When(r => r.id_Departamento != null, () =>
        {
            RuleFor(r => r.id_Departamento)
                .Must((request, departamentos) => 
                    departamentos!.Split(';').All(id => int.TryParse(id, out _))) 
                .WithMessage(r => RelatoriosErrors.DepartamentosFormatoInvalido())
                .WithSeverity(Severity.Error);
        });
        
        // Category ids use the same semicolon-separated integer format.
        When(r => r.id_Categoria != null, () =>
        {
            RuleFor(r => r.id_Categoria)
                .Must((request, categorias) => 
                    categorias!.Split(';').All(id => int.TryParse(id, out _))) 
                .WithMessage(r => RelatoriosErrors.CategoriasFormatoInvalido())
                .WithSeverity(Severity.Error);
        });
        
    }
}
