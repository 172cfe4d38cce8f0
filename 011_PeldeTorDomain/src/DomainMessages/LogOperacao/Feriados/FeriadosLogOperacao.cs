/*
 * Composes the Portuguese audit-log sentences for holidays created or deleted in bulk. Each
 * holiday becomes one segment with its description, its date reformatted and its active flag, and
 * the segments are joined after a heading.
 */
using System.Collections.Generic;
using System.Linq;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.DomainMessages.LogOperacao.Feriados
{
    public static class FeriadosLogOperacao
    {
        public static string FeriadosCriados(List<Feriado> feriados)
        {
            // dt_Feriado is read as an eight-character year-month-day text, and the slices at 6, 4
            // and 0 rebuild it as day/month/year; a shorter or null value makes Substring throw.
            var logMessages = feriados.Select(f =>
                $"Feriado: {f.dsc_Feriado}, Data: {f.dt_Feriado.Substring(6, 2) + "/" + f.dt_Feriado.Substring(4, 2) + "/" + f.dt_Feriado.Substring(0, 4)}, Ativo: {f.ind_Ativo}"
            ).ToList();

            // The heading is inserted as a list element, so Join places ". " right after it; an
            // empty list returns only the heading.
            logMessages.Insert(0, "Feriados criados: ");
            return string.Join(". ", logMessages);
        }
        public static string FeriadosDeletados(List<Feriado> feriados)
        {
            // Segments are built exactly as in FeriadosCriados; only the heading differs.
            var logMessages = feriados.Select(f =>
                $"Feriado: {f.dsc_Feriado}, Data: {f.dt_Feriado.Substring(6, 2) + "/" + f.dt_Feriado.Substring(4, 2) + "/" + f.dt_Feriado.Substring(0, 4)}, Ativo: {f.ind_Ativo}"
            ).ToList();

            logMessages.Insert(0, "Feriados deletados: ");
            return string.Join(". ", logMessages);
        }
    }
}
