/*
 * Converts person documents in both directions: models into domain entities through
 * PessoaDocumento.Create, and entities back into models.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Presentation.Messages.Responses.PessoaDocumento;

namespace PeldeTor.Presentation.Mappers;

public static class PessoaDocumentoMap
{
    /// <summary>
    /// The model carries no PIN, so the caller supplies one and every document in the list is
    /// created with that same PIN.
    /// </summary>
    public static List<PessoaDocumento> ToDomain(this List<PessoaDocumentoModel> documentos, string PIN)
    {
        return documentos.Select(d => PessoaDocumento.Create(d.id_DocumentoConfig, PIN, d.dsc_NumDocumento, d.dt_Validade)).ToList();
    }

    /// <summary>
    /// The PIN is not copied into the model. The list must be non-null, which is why
    /// FuncionariosMap checks Documentos before calling.
    /// </summary>
    public static List<PessoaDocumentoModel> ToModel(this List<PessoaDocumento> documentos)
    {
        return documentos.Select(d => new PessoaDocumentoModel
        { 
            dsc_NumDocumento = d.dsc_NumDocumento,
            id_DocumentoConfig = d.id_DocumentoConfig,
            dt_Validade = d.dt_Validade,
        }).ToList();
    }
}
