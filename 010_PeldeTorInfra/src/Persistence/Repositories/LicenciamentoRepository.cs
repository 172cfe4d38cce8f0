/*
 * Loads the stored licence row through the context and decodes it with LicenseManager, keeping the
 * decoded manager in a static field that all instances share. The constructor fills that field, so
 * the synchronous checks have something to read. Each per-module query finds a module id in the
 * decoded licence, then its parameters, and returns either a parameter value or a readable
 * message. Expiry is judged by comparing yyyyMMdd strings with today's date. ValidarLicencaAsync
 * decodes the row it is handed and ignores the shared field.
 */
using LicenseNew;
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums.Licenciamento;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories;

public class LicenciamentoRepository : BaseRepository<Licenciamento>, ILicenciamentoRepository
{
    /// <summary>
    /// Each GetLicencaAsync call that finds a row replaces this field; null means no row was ever
    /// found or the last row failed to decode.
    /// </summary>
    static LicenseManager? _licencaManager { get; set; }
    /// <summary>
    /// Static, so a change made through SetVerificarMaquina is seen by every instance; it starts as
    /// true.
    /// </summary>
    static bool _verificarMaquina = true;
    static List<int> _faciais = new() { 103, 105, 106 }; // enum Modulos

    public LicenciamentoRepository(IPeldeTorContext context) : base(context)
    {
        // Blocks on GetLicencaAsync so the shared manager is refreshed from the stored row before
        // the synchronous methods read it. With no row, any previously cached manager stays in
        // place.
        var _ = GetLicencaAsync(CancellationToken.None).Result;
    }

    public async Task<Licenciamento?> GetLicencaAsync(CancellationToken cancellationToken)
    {
        // Takes whichever row the query returns first, with no ordering, unlike
        // ObterUltimaLicencaAsync.
        Licenciamento? licenca = await _context.Licenciamentos.FirstOrDefaultAsync(cancellationToken);

        // A stored row that does not decrypt counts as no licence.
        if (licenca != null)
            try { _licencaManager = new LicenseManager(licenca.dsc_Licenca, licenca.dsc_Numero); }
            catch { _licencaManager = null; }

        return licenca;
    }

    public bool LicencaValida()
    {
        return _licencaManager.IsValid();
    }

    public bool LicencaValidaNesseServidor()
        => _licencaManager.IsValidOnThisServer();

    public bool LicencaExpirada()
    {
        var dataAtual = DateTime.Now.ToString("yyyyMMdd");

        // Same-length yyyyMMdd strings sort chronologically, so a result above zero means today is
        // after dt_Validade, and the expiry day itself still counts as valid. This holds only if
        // dt_Validade has that same form.
        return dataAtual.CompareTo(_licencaManager.GetLicense().dt_Validade) > 0;
    }

    public async Task<string> GetMaximoUsuariosSimultaneosAsync(CancellationToken cancellationToken)
    {
        // This method retries the load once when nothing is cached. Callers get either the
        // quantity value or a message and must tell the two apart by content.
        if (_licencaManager == null)
            await GetLicencaAsync(cancellationToken);

        if (_licencaManager == null)
            return "Licença não encontrada.";

        // Module 102 must carry parameter 101 (the quantity) and parameter 104 (the expiry). The
        // first one that is missing decides which message comes back.
        var modulo = _licencaManager.GetLicense().modulos.Where(m => m.id_Modulo == 102).FirstOrDefault();

        if (modulo == null)
            return "Módulo terminal não encontrado na licença.";

        var quantidade = modulo.parametros.Where(p => p.id_Parametro == 101).FirstOrDefault();

        if (quantidade == null)
            return "Parâmetro quantidade não encontrado no módulo terminal.";

        var validade = modulo.parametros.Where(p => p.id_Parametro == 104).FirstOrDefault();

        if (validade == null)
            return "Parâmetro validade não encontrado no módulo terminal.";

        var dataAtual = DateTime.Now.ToString("yyyyMMdd");

        // The same text comparison as in LicencaExpirada, so the expiry day itself still passes.
        if (dataAtual.CompareTo(validade.valor.dsc_Valor) > 0)
            return "Módulo Terminal expirado.";

        return quantidade.valor.dsc_Valor;
    }

    public bool VerificarMaquina()
        => _verificarMaquina;

    public void SetVerificarMaquina(bool verificar)
        => _verificarMaquina = verificar;

    /// <summary>
    /// Unlike GetMaximoUsuariosSimultaneosAsync, this method does not reload when nothing is
    /// cached. It returns module 101's parameter 102 after checking expiry against parameter 104.
    /// </summary>
    public string GetTipoLicenca()
    {
        if (_licencaManager == null) return "O T-Connect não está licenciado.";

        var modulo = _licencaManager.GetLicense().modulos.Where(m => m.id_Modulo == 101).FirstOrDefault();

        if (modulo == null) return "Módulo servidor não encontrado na licença.";

        var modelo = modulo.parametros.Where(p => p.id_Parametro == 102).FirstOrDefault();

        if (modelo == null) return "Parâmetro modelo não encontrado no módulo servidor.";

        var validade = modulo.parametros.Where(p => p.id_Parametro == 104).FirstOrDefault();

        if (validade == null) return "Parâmetro validade não encontrado no módulo servidor.";

        var dataAtual = DateTime.Now.ToString("yyyyMMdd");

        if (dataAtual.CompareTo(validade.valor.dsc_Valor) > 0)
            return "Módulo Servidor expirado.";

        return modelo.valor.dsc_Valor;
    }

    public string MaximoCartoesPermitidos()
    {
        var modelo = GetTipoLicenca();

        // Maps each of four recognised model names to a card limit as a string; for example, the
        // second case yields "10000".
        switch (modelo)
        {
            case "Mercury":
                return 5000.ToString();
            case "Mars":
                return 10000.ToString();
            case "Venus":
                return 20000.ToString();
            case "Saturn":
                return 50000.ToString();
            default:
                // Any other result, whether a message from GetTipoLicenca or an unlisted model
                // name, is returned unchanged.
                return modelo;
        }
    }

    public string GetMaximoFaciaisPermitidos(string tipo)
    {
        // Método criado para retornar quantidade máxima de faciais... Os tipos de módulo na licença vão de 103, 105 e 106 para cada tipo de facial.
        if (_licencaManager == null) return "O T-Connect não está licenciado.";

        // Any tipo that matches neither of the first two strings, including null or a misspelling,
        // falls through to the last module value.
        var tipoInformado = tipo == "Dahua" ? ModulosEnum.FacialDahua : tipo == "Intelbras" ? ModulosEnum.FacialIntelbras : ModulosEnum.FacialHikvision;

        var modulo = _licencaManager.GetLicense().modulos.Where(m => m.id_Modulo == (int)tipoInformado).FirstOrDefault();

        if (modulo == null) return "Módulo facial não encontrado na licença.";

        var quantidade = modulo.parametros.Where(p => p.id_Parametro == 101).FirstOrDefault();

        if (quantidade == null) return "Parâmetro quantidade não encontrado no módulo facial.";

        var validade = modulo.parametros.Where(p => p.id_Parametro == 104).FirstOrDefault();

        if (validade == null) return "Parâmetro validade não encontrado no módulo facial.";

        var dataAtual = DateTime.Now.ToString("yyyyMMdd");

        if (dataAtual.CompareTo(validade.valor.dsc_Valor) > 0)
            return "Módulo Facial expirado.";

        return quantidade.valor.dsc_Valor;
    }

    public string TemLicencaFacial(string tipo)
    {
        // pode retornar uma mensagem de erro ou o tipo do facial
        if (_licencaManager == null) return "O T-Connect não está licenciado.";

        var tipoInformado = tipo == "Dahua" ? ModulosEnum.FacialDahua : tipo == "Intelbras" ? ModulosEnum.FacialIntelbras : ModulosEnum.FacialHikvision;

        var modulo = _licencaManager.GetLicense().modulos.Where(m => m.id_Modulo == (int)tipoInformado).FirstOrDefault();

        if (modulo == null) return "Módulo facial não encontrado na licença.";

        // Only at least one parameter 103 has to be present; its values are never compared with
        // tipo.
        var fabricantes = modulo.parametros.Where(p => p.id_Parametro == 103).ToList();

        if (fabricantes == null || fabricantes.Count == 0) return "Parâmetro fabricante não encontrado no módulo facial.";

        var validade = modulo.parametros.Where(p => p.id_Parametro == 104).FirstOrDefault();

        if (validade == null) return "Parâmetro validade não encontrado no módulo facial.";

        var dataAtual = DateTime.Now.ToString("yyyyMMdd");

        if (dataAtual.CompareTo(validade.valor.dsc_Valor) > 0)
            return "Módulo Facial expirado.";

        // On success, the caller's own tipo string is echoed back rather than the module that was
        // resolved.
        return tipo;
    }

    public string GetIdServidor() => LicenseNew.Server.GetHash();

    /// <summary>
    /// Returns null when no manager is cached.
    /// </summary>
    public object GetLicenca() => _licencaManager?.GetLicense();

    /// <summary>
    /// The row with the highest id_Licenciamento wins, and the result is null when the table is
    /// empty.
    /// </summary>
    public async Task<Licenciamento> ObterUltimaLicencaAsync(CancellationToken cancellationToken)
        => await _context.Licenciamentos.OrderByDescending(l => l.id_Licenciamento).FirstOrDefaultAsync(cancellationToken);

    /// <summary>
    /// Logging in and out (Auth: logging out frees the seat the licensed simultaneous-user limit
    /// counts) and the licence's own requests (server id, storing and reading the licence) run
    /// before any licence exists. Every other request needs a licence row that decrypts, is a
    /// T-Connect licence of its number, is valid on this server and is not expired.
    /// </summary>
    public Task<bool> ValidarLicencaAsync(string? controller, Licenciamento licenca, object licencaSessao, CancellationToken cancellationToken)
    {
        // Matches the controller's full type-name prefix, so only types under these two namespaces
        // skip the checks; a null controller does not.
        if (controller?.StartsWith("PeldeTor.API.Controllers.Auth.") == true || controller?.StartsWith("PeldeTor.API.Controllers.Licenca.") == true)
            return Task.FromResult(true);

        if (licenca == null)
            return Task.FromResult(false);

        try
        {
            // Decodes the row passed in, so this result does not depend on what GetLicencaAsync
            // last cached in the static field.
            var licencaManager = new LicenseManager(licenca.dsc_Licenca, licenca.dsc_Numero);

            // All three conditions must hold, and the date test uses <= 0, so a licence is still
            // accepted on its expiry day.
            return Task.FromResult(licencaManager.IsValid()
                && licencaManager.IsValidOnThisServer()
                && DateTime.Now.ToString("yyyyMMdd").CompareTo(licencaManager.GetLicense().dt_Validade) <= 0);
        }
        catch
        {
            // A row that fails to decode, or any check that throws, counts as an invalid licence.
            return Task.FromResult(false);
        }
    }
}
