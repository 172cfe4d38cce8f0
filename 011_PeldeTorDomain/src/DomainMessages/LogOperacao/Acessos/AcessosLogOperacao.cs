/*
 * Builds the Portuguese operation-log texts for access records: creation and update with all their
 * day, holiday, double-entry and hour parameters, deletion by ID, and a read of all records. Each
 * static method only interpolates its arguments into a fixed sentence.
 */
namespace PeldeTor.Domain.DomainMessages.LogOperacao.Acessos
{
    public static class AcessosLogOperacao
    {
        /// <summary>
        /// Each short? flag is printed as its number and a null flag prints nothing, so ind_Domingo
        /// = 1 and ind_Segunda = null give "domingo = 1, segunda = ,"; AcessoAtualizado formats the
        /// same fields in the same order.
        /// </summary>
        public static string AcessoCriado(string Descricao, short? ind_Domingo, short? ind_Segunda, short? ind_Terca, short? ind_Quarta, short? ind_Quinta, short? ind_Sexta, short? ind_Sabado, short? ind_Feriado, short? ind_DuplaEntrada, string hr_HoraInicial, string hr_HoraFinal)
        {
            return $"O operador criou o acesso {Descricao} com os parâmetros: domingo = {ind_Domingo}, segunda = {ind_Segunda}, terca = {ind_Terca}, quarta = {ind_Quarta}, quinta = {ind_Quinta}, sexta = {ind_Sexta}, sabado = {ind_Sabado}, feriado = {ind_Feriado}, duplaEntrada = {ind_DuplaEntrada}, HoraInicial = {hr_HoraInicial} e HoraFinal = {hr_HoraFinal}.";
        }

        public static string AcessoAtualizado(string Descricao, short? ind_Domingo, short? ind_Segunda, short? ind_Terca, short? ind_Quarta, short? ind_Quinta, short? ind_Sexta, short? ind_Sabado, short? ind_Feriado, short? ind_DuplaEntrada, string hr_HoraInicial, string hr_HoraFinal)
        {
            return $"O operador alterou o acesso {Descricao} para os seguintes valores: domingo = {ind_Domingo}, segunda = {ind_Segunda}, terca = {ind_Terca}, quarta = {ind_Quarta}, quinta = {ind_Quinta}, sexta = {ind_Sexta}, sabado = {ind_Sabado}, feriado = {ind_Feriado}, duplaEntrada = {ind_DuplaEntrada}, HoraInicial = {hr_HoraInicial} e HoraFinal = {hr_HoraFinal}.";
        }

        public static string AcessoDeletado(int ID)
        {
            return $"O operador deletou o acesso com o ID {ID}.";
        }

        public static string GetAllFeito()
        {
            return $"O operador leu todos os acessos do sistema";
        }
    }
}
