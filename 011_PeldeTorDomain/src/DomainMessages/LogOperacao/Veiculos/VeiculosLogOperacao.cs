/*
 * Composes the Portuguese audit-log sentences for vehicle create, update, delete and read actions.
 * The vehicles are identified by plate and ID, and each method is a stateless template fill.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.DomainMessages.LogOperacao.Veiculos
{
    /// <summary>
    /// The class is not static, but every member is static, so callers use it through the type name
    /// just as with the other log classes.
    /// </summary>
    public class VeiculosLogOperacao
    {
        public static string VeiculoCriado(string placa, string modelo, string marca, string cor)
        {
            return $"O operador criou o veículo com os parâmetros: placa = {placa}, modelo = {modelo}, marca = {marca} e cor = {cor}.";
        }
        public static string VeiculoAtualizado(int ID, string placa, string modelo, string marca, string cor)
        {
            return $"O operador alterou o veículo com o id {ID} para os valores: placa = {placa}, modelo = {modelo}, marca = {marca} e cor = {cor}.";
        }
        public static string VeiculoDeletado(int ID)
        {
            return $"O operador deletou o veículo com o ID {ID}.";
        }
        public static string GetByIDFeito(int ID, string placa)
        {
            return $"O operador leu o veículo {placa}, com o ID {ID}";
        }
    }
}
