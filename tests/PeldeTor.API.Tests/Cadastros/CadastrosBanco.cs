using Microsoft.Data.Sqlite;

namespace PeldeTor.API.Tests;

/// <summary>Rows the registration tests put in and read back, by SQL on the test database.</summary>
static class CadastrosBanco
{
    /// <summary>The first column of the first row, as text (null when none).</summary>
    public static string? Valor(this ApiTConnect api, string sql, params object?[] valores)
    {
        using var conexao = new SqliteConnection($"Data Source={api.Banco}");
        conexao.Open();
        using var comando = conexao.CreateCommand();
        comando.CommandText = sql;
        for (var i = 0; i < valores.Length; i++)
            comando.Parameters.AddWithValue($"@p{i}", valores[i] ?? DBNull.Value);
        return comando.ExecuteScalar() is { } v and not DBNull ? Convert.ToString(v) : null;
    }

    /// <summary>An active person of the given category (made here if missing), company and department.</summary>
    public static void Pessoa(this ApiTConnect api, string pin, int? empresa = null, int? departamento = null, int categoria = 1)
    {
        api.Sql("INSERT OR IGNORE INTO TB_CATEGORIA (id_Categoria, dsc_Categoria, ind_Visitante, ind_Ativo) VALUES (@p0, @p1, 0, 1)", categoria, $"Categoria {categoria}");
        api.Sql("INSERT INTO TB_PESSOA (PIN, id_Categoria, id_Empresa, id_Departamento, dsc_Nome, ind_Ativo, ind_Visitante, ind_DadosSensiveis, ind_Termo, ind_DuplaEntrada) VALUES (@p0, @p1, @p2, @p3, @p4, 1, 0, 0, 0, 0)",
            pin, categoria, empresa, departamento, $"Pessoa {pin}");
    }

    /// <summary>An active operator "semfuncao" (password "admin") holding no function.</summary>
    public static void OperadorSemFuncoes(this ApiTConnect api)
        => api.Sql("INSERT INTO TB_OPERADOR (dsc_Nome, dsc_Senha, ind_Ativo, ind_TrocarSenha) SELECT 'semfuncao', dsc_Senha, 1, 0 FROM TB_OPERADOR WHERE id_Operador = 1");
}
