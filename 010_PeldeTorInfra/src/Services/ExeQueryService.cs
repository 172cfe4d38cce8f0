/*
 * Runs SQL text on SQLite or SQL Server, as ConnectionStrings selects, after ISqlQueryValidator
 * has checked it. Text that fails the check throws ArgumentException with the validator's message
 * before any connection opens. ExeQuery reads every row into memory and disposes everything
 * itself. GetConnectionAndReader returns the open connection and reader, which the caller then
 * owns and must dispose.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using Microsoft.Data.Sqlite;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Infra.Settings;

namespace PeldeTor.Infra.Services
{
	public class ExeQueryService : IExeQueryService
	{
		private readonly ConnectionStrings _connectionStrings;
		private readonly ISqlQueryValidator _queryValidator;

		public ExeQueryService(ConnectionStrings connectionStrings, ISqlQueryValidator queryValidator)
		{
			_connectionStrings = connectionStrings;
			_queryValidator = queryValidator;
		}

		public async Task<List<dynamic>> ExeQuery(string query)
		{
			// Validar query antes de executar
			if (!_queryValidator.ValidateSelectQuery(query))
			{
				throw new ArgumentException("Query inválida: " + _queryValidator.GetValidationError());
			}

			List<dynamic> response = new List<dynamic>();
			await using var connection = this.CreateConnection();
			await using var command = connection.CreateCommand();
			command.CommandText = query;
			await connection.OpenAsync();
			await using var reader = await command.ExecuteReaderAsync();

			// A result with no rows, including a SELECT that matches nothing, yields a single
			// object { resultado = RecordsAffected } instead of an empty list.
			if (reader.HasRows)
			{
				List<string> columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();

				while (await reader.ReadAsync())
				{
					List<dynamic> objeto = new List<dynamic>();
					foreach (var dynamicExpando in columns)
					{
						// Each row becomes a list of column name and value pairs in column order;
						// SQL NULL arrives as DBNull.Value.
						objeto.Add(new { Coluna = dynamicExpando, Valor = reader[dynamicExpando] });
					}
					response.Add(new { Linha = objeto });
				}
			}
			else
			{
				response.Add(new { resultado = reader.RecordsAffected });
			}

			return response;
		}

		public async Task<Tuple<DbConnection, DbDataReader>> GetConnectionAndReader(string query)
		{
			// Validar query antes de executar
			if (!_queryValidator.ValidateSelectQuery(query))
			{
				throw new ArgumentException("Query inválida: " + _queryValidator.GetValidationError());
			}

			DbConnection connection = this.CreateConnection();
			DbCommand command = connection.CreateCommand();
			try
			{
				command.CommandText = query;
				await connection.OpenAsync();
				DbDataReader reader = await command.ExecuteReaderAsync();

				return new Tuple<DbConnection, DbDataReader>(connection, reader);
			}
			catch
			{
				await command.DisposeAsync();
				await connection.DisposeAsync();
				throw;
			}
		}

		/// <summary>
		/// Provider is compared ignoring case; any value other than Sqlite uses the SqlServer
		/// string.
		/// </summary>
		private DbConnection CreateConnection()
		{
			if (_connectionStrings.IsSqlite())
			{
				return new SqliteConnection(_connectionStrings.GetNormalizedSqliteConnectionString());
			}

			return new SqlConnection(_connectionStrings.SqlServer);
		}
	}
}
