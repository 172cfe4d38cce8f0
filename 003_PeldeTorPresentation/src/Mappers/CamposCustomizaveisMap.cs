/*
 * Converts custom-field data between domain entities and presentation models. Configuracao
 * entities, holding a field's parameter, size and flags, become CampoCustomizavelConfigModel,
 * alone or as a list inside a Result. Per-person values move both ways between PessoaCampoConfig
 * and CampoCustomizavelModel, pairing id_Configuracao and PIN with Valor on the model side and
 * dsc_Campo on the entity side.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.CamposCustomizaveis;

namespace PeldeTor.Presentation.Mappers
{
    public static class CamposCustomizaveisMap
    {
        /// <summary>
        /// Result status fields are copied as they are; a null Dados yields a null payload rather
        /// than an exception.
        /// </summary>
        internal static Result<CampoCustomizavelConfigModel> ToModel(this Result<Configuracao> campo)
        {
            return new Result<CampoCustomizavelConfigModel>()
            {
                StatusCode = campo.StatusCode,
                Dados = campo.Dados != null ? new CampoCustomizavelConfigModel()
                {
                    ID = campo.Dados.id_Configuracao,
                    Parametro = campo.Dados.dsc_Parametro,
                    TamanhoCampo = campo.Dados.dsc_TamanhoCampo,
                    Habilitado = campo.Dados.ind_Habilitado,
                    Obrigatorio = campo.Dados.ind_Obrigatorio,
                    Pessoa = campo.Dados.ind_Pessoa,
                    Visitante = campo.Dados.ind_Visitante
                } : null,
                Mensagens = campo.Mensagens,
                Sucesso = campo.Sucesso,
                Quantidade = campo.Quantidade
            };
        }

        /// <summary>
        /// A null list stays null; otherwise each Configuracao becomes one config model in the same
        /// order.
        /// </summary>
        internal static Result<List<CampoCustomizavelConfigModel>> ToModel(this Result<List<Configuracao>> campos)
        {
            return new Result<List<CampoCustomizavelConfigModel>>()
            {
                StatusCode = campos.StatusCode,
                Dados = campos.Dados == null ? null : campos.Dados.Select(c => new CampoCustomizavelConfigModel()
                {
                    ID = c.id_Configuracao,
                    Parametro = c.dsc_Parametro,
                    TamanhoCampo = c.dsc_TamanhoCampo,
                    Habilitado = c.ind_Habilitado,
                    Obrigatorio = c.ind_Obrigatorio,
                    Pessoa = c.ind_Pessoa,
                    Visitante = c.ind_Visitante
                }).ToList(),
                Mensagens = campos.Mensagens,
                Sucesso = campos.Sucesso,
                Quantidade = campos.Quantidade
            };
        }

        /// <summary>
        /// Builds each entity through PessoaCampoConfig.Create with id_Configuracao, PIN and Valor;
        /// a null list makes Select throw.
        /// </summary>
        internal static List<PessoaCampoConfig> ToDomain(this List<CampoCustomizavelModel> campos)
        => campos.Select(c => PessoaCampoConfig.Create(c.id_Configuracao, c.PIN, c.Valor)).ToList();

        /// <summary>
        /// Reads the stored value from dsc_Campo and exposes it as Valor.
        /// </summary>
        internal static List<CampoCustomizavelModel> ToModel(this List<PessoaCampoConfig> campos)
        => campos.Select(c => new CampoCustomizavelModel()
        {
            id_Configuracao = c.id_Configuracao,
            PIN = c.PIN,
            Valor = c.dsc_Campo
        }).ToList();
    }
}
