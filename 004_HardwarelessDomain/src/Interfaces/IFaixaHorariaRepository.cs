/*
 * Returns the time windows that apply to one PIN in one environment.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Hardwareless.Domain.Entities;

namespace Hardwareless.Domain.Interfaces;

public interface IFaixaHorariaRepository
{
    Task<List<FaixaHoraria>> GetByPinAndAmbNumeroAsync(string pin, int ambNumero);
}
