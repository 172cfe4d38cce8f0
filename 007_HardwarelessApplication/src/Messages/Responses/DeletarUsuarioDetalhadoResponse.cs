namespace Hardwareless.Application.Messages.Responses;

/// <summary>
/// Resultado detalhado da deleção de um usuário em um equipamento Hardwareless específico.
/// </summary>
public class DeletarUsuarioDetalhadoResponse
{
    /// <summary>Índice do equipamento na lista de todos os equipamentos (base 0).</summary>
    public int HardwarelessIndex { get; set; }

    /// <summary>Endereço IP do equipamento Hardwareless.</summary>
    public string HardwarelessIp { get; set; }

    /// <summary>Lista de IDs de usuários que foram deletados neste equipamento.</summary>
    public List<long> UsuariosIds { get; set; } = new List<long>();

    /// <summary>Indica se a deleção foi realizada com sucesso.</summary>
    public bool Deletado { get; set; }

    /// <summary>Indica se o usuário não foi encontrado no equipamento.</summary>
    public bool UsuarioNaoEncontrado { get; set; }

    /// <summary>Mensagem descritiva do resultado da operação.</summary>
    public string Mensagem { get; set; }
}
