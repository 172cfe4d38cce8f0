/*
 * Returns the Portuguese messages for vehicle errors: a duplicate or unknown plate, an unknown ID,
 * an empty registry and operator permission refusals for create, alter, delete and read. Each
 * static method only formats its argument into a fixed sentence, so none depends on another or on
 * call order.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.Veiculos
{
    public static class VeiculosErrors
    {
        public static string PlacaJaExiste(string placa)
        {
            return $"Já existe um veículo com a placa {placa} cadastrado no sistema.";
        }

        /// <summary>
        /// The ID is dynamic, so numeric or text IDs both work; string.Format writes its text at
        /// {0}.
        /// </summary>
        public static string VeiculoNaoEncontrado(dynamic id)
        {
            return string.Format("O veículo com ID {0} não foi encontrado.", id);
        }

        public static string PlacaNaoEncontrada(string placa)
        {
            return $"O veículo com a placa {placa} não foi encontrado.";
        }

        public static string NenhumVeiculoCadastrado()
        {
            return "Nenhum veículo foi cadastrado no sistema.";
        }

        public static string NaoPodeCriarVeiculos(string operador)
        {
            return $"O operador {operador} não tem permissão para criar novos veículos no sistema.";
        }

        public static string NaoPodeAlterarVeiculos(string operador)
        {
            return $"O operador {operador} não tem permissão para alterar os veículos do sistema.";
        }

        public static string NaoPodeDeletarVeiculos(string operador)
        {
            return $"O operador {operador} não tem permissão para deletar os veículos do sistema.";
        }

        public static string NaoPodeLerVeiculos(string operador)
        {
            return $"O operador {operador} não tem permissão para ler os veículos do sistema.";
        }
    }
}
