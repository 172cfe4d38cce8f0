using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Infra.Persistence;
using PeldeTor.Infra.Persistence.Repositories;

namespace PeldeTor.API.Tests;

/// <summary>
/// Test double for the licence repository: no licence can be made here, so the tests of the
/// licensed jobs (card limit, facial modules) replace only this service in the test host
/// (ApiTConnect.IniciarAtrasDaLicenca(s => s.AddScoped&lt;ILicenciamentoRepository, LicencaDeTeste&gt;())).
/// Everything else is the program's own repository.
/// </summary>
sealed class LicencaDeTeste(IPeldeTorContext context) : LicenciamentoRepository(context), ILicenciamentoRepository
{
    public new bool LicencaValida() => true;
    public new bool LicencaValidaNesseServidor() => true;
    public new bool LicencaExpirada() => false;
    public new string GetTipoLicenca() => "Mercury";
    public new string MaximoCartoesPermitidos() => "5000";
    public new string GetMaximoFaciaisPermitidos(string tipo) => "10";
    public new string TemLicencaFacial(string tipo) => tipo;
}
