/*
 * Person as returned to clients, and the base of FuncionarioModel and VisitanteModel. It mirrors
 * the request shape, but the area, access and vehicle id lists become full AreaModel, AcessoModel
 * and VeiculoModel objects, and it carries the PIN directly. Every list is nullable, so consumers
 * must handle null as well as empty lists.
 */
using PeldeTor.Domain.Enums;
using PeldeTor.Presentation.Messages.Responses.Acessos;
using PeldeTor.Presentation.Messages.Responses.Areas;
using PeldeTor.Presentation.Messages.Responses.Cartoes;
using PeldeTor.Presentation.Messages.Responses.CamposCustomizaveis;
using PeldeTor.Presentation.Messages.Responses.Fotos;
using PeldeTor.Presentation.Messages.Responses.PessoaDocumento;
using PeldeTor.Presentation.Messages.Responses.Veiculos;

namespace PeldeTor.Presentation.Messages.Responses.Pessoas
{
    public class PessoaModel
    {
        /// <summary>
        /// PIN identifies the person; cards and custom field values refer to people by the same
        /// string.
        /// </summary>
        public string PIN { get; set; }
        public int Categoria { get; set; }
        public int? Empresa { get; set; }
        public int? Departamento { get; set; }
        public int? AreaAtual { get; set; }
        public string? Nome { get; set; }
        public string? EmpresaVisitante { get; set; }
        public short? Ativo { get; set; }
        public string? Funcao { get; set; }
        public string? Observacao { get; set; }
        public string? Email { get; set; }
        public string? Telefone { get; set; }
        public short Visitante { get; set; }
        public short DadosSensiveis { get; set; }
        public short DuplaEntrada { get; set; }
        public List<FotoModel>? Fotos { get; set; }
        public List<PessoaDocumentoModel>? Documentos { get; set; }
        public List<CartaoModel>? Cartoes { get; set; }
        public List<AcessoModel>? Acessos { get; set; }
        public List<AreaModel>? Areas { get; set; }
        public List<VeiculoModel>? Veiculos { get; set; }
        public List<CampoCustomizavelModel>? CamposCustomizaveis { get; set; }
    }
}
