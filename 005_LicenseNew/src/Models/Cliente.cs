/*
 * Holds the client record carried inside a license, filled by JSON deserialization. The dates stay
 * as strings and are not parsed. The shown checks read none of its fields; it is kept on
 * Licenca.cliente and serialized back by Licenca.ToString.
 */
#nullable enable
namespace LicenseNew.Models
{
    public class Cliente
    {
        public int id_Cliente { get; set; }

        public string? dsc_CNPJ { get; set; }

        public string? dsc_RazaoSocial { get; set; }

        public string? dsc_Email { get; set; }

        public string? dsc_Telefone { get; set; }

        public string? dsc_CEP { get; set; }

        public string? dsc_Logradouro { get; set; }

        public string? dsc_Numero { get; set; }

        public string? dsc_Bairro { get; set; }

        public string? dsc_Cidade { get; set; }

        public string? dsc_UF { get; set; }

        public string? dsc_Pais { get; set; }

        public string? dsc_Observacao { get; set; }

        public string? dt_Cadastro { get; set; }

        public string? dt_Atualizacao { get; set; }

        public int ind_Status { get; set; }

        public int ind_Galrenix { get; set; }
    }
}
