/*
 * Returns the Portuguese message texts for facial equipment errors, covering empty or inactive
 * equipment lists, duplicate descriptions and URLs, an unknown type number, missing IDs, area
 * links, unsupported functions and per-operator permission refusals. Every method is static and
 * stateless: it drops its arguments into a fixed sentence and hands the string back, so callers
 * can use any of them in any order.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.Facial
{
    public static class FacialErrors
    {
        public static string NenhumFacialCadastrado()
        {
            return "Nenhum equipamento facial cadastrado no sistema.";
        }

        public static string DescricaoJaExiste(string descricao)
        {
            return $"Já existe um equipamento facial com a descrição {descricao}.";
        }

        public static string URLJaExiste(string url)
        {
            return $"Já existe um equipamento facial com a URL {url}.";
        }

        /// <summary>
        /// Takes the type as an int and prints the number itself, so type 7 reads "O tipo de facial
        /// 7 é inválido."
        /// </summary>
        public static string TipoInvalido(int tipo)
        {
            return $"O tipo de facial {tipo} é inválido.";
        }

        /// <summary>
        /// Accepts the ID as dynamic, letting callers pass a numeric or text ID; string.Format
        /// writes its text in place of {0}.
        /// </summary>
        public static string FacialNaoEncontrado(dynamic id)
        {
            return string.Format("O equipamento facial com ID {0} não foi encontrado.", id);
        }

        public static string NaoPodeCriarFaciais(string operador)
        {
            return $"O operador {operador} não tem permissão para criar novos equipamentos faciais no sistema.";
        }

        public static string NaoPodeAlterarFaciais(string operador)
        {
            return $"O operador {operador} não tem permissão para alterar os equipamentos faciais do sistema.";
        }

        public static string NaoPodeDeletarFaciais(string operador)
        {
            return $"O operador {operador} não tem permissão para deletar os equipamentos faciais do sistema.";
        }

        public static string NaoPodeLerFaciais(string operador)
        {
            return $"O operador {operador} não tem permissão para ler os equipamentos faciais do sistema.";
        }

        /// <summary>
        /// Takes no argument; the caller decides that an empty PIN list is an error, and this
        /// method only supplies the sentence.
        /// </summary>
        public static string ListaPINsNaoPodeSerVazia()
        {
            return $"A lista de PINs não pode ser vazia para essa operação.";
        }

        public static string NenhumFacialAtivo()
        {
            return $"Nenhum equipamento facial ativo.";
        }

        public static string NenhumaPessoaHabilitada()
        {
            return $"Nenhuma pessoa habilitada no sistema.";
        }

        public static string NenhumPessoaAtendeOsRequisitos()
        {
            return $"Nenhuma pessoa selecionada atende os requisitos para o envio.";
        }

        /// <summary>
        /// Puts the equipment id first and the area id second, so swapping the arguments swaps the
        /// IDs in the message; for example (3, 8) names equipment 3 and area 8.
        /// </summary>
        public static string LinkAreaEquipamentoFacialNaoencontrado(int equipamento, int area)
        {
            return $"Não foi encontrado um link entre o equipamento com o id {equipamento} e a área com o id {area}";
        }

        public static string EquipamentoFacialAssociadoOutraArea(int equipamento)
        {
            return $"O equipamento facial com o id {equipamento} já esta associado a outra área do sistema";
        }

        /// <summary>
        /// Receives the type as text rather than the int used by TipoInvalido, so the caller
        /// chooses how the type is named.
        /// </summary>
        public static string FuncaoNaoImplementada(string tipo)
        {
            return $"Essa função não esta disponível para equipamentos faciais do tipo {tipo}.";
        }

        public static string NaoPodeVerStream(string operador)
        {
            return $"O operador {operador} não tem permissão para acessar a stream do equipamento facial.";
        }

        public static string NaoPodeLiberarFecharBloqueios(string operador)
        {
            return $"O operador {operador} não tem permissão para liberar ou fechar bloqueios.";
        }

        public static string NaoPodeImportarPessoasfacial(string operador)
        {
            return $"O operador {operador} não tem permissão para importar as pessoas do equipamento facial.";
        }
    }
}
