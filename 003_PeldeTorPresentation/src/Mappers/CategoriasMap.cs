/*
 * Turns domain results for categories and category configurations into presentation results, with
 * one overload for a single payload and one for a list. Each overload copies the status code,
 * success flag, messages and count unchanged and maps only the payload. A result with null data
 * therefore passes through with null data instead of throwing.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Categorias;

namespace PeldeTor.Presentation.Mappers;

internal static class CategoriasMap
{
	internal static Result<CategoriaModel> ToModel(this Result<Categoria> categoria)
	{
		return new Result<CategoriaModel>
		{
			StatusCode = categoria.StatusCode,
			Sucesso = categoria.Sucesso,
			Mensagens = categoria.Mensagens,
			Quantidade = categoria.Quantidade,
			Dados = categoria.Dados == null ? null : new CategoriaModel
			{
				Descricao = categoria.Dados.dsc_Categoria,
				ID = categoria.Dados.id_Categoria,
				Ativo = categoria.Dados.ind_Ativo,
				Visitante = categoria.Dados.ind_Visitante
			}
		};
	}

	internal static Result<List<CategoriaModel>> ToModel(this Result<List<Categoria>> categorias)
	{
		return new Result<List<CategoriaModel>>
		{
			StatusCode = categorias.StatusCode,
			Sucesso = categorias.Sucesso,
			Mensagens = categorias.Mensagens,
			Quantidade = categorias.Quantidade,
			Dados = categorias.Dados == null ? null : categorias.Dados
			.Select(c => new CategoriaModel
			{
				Descricao = c.dsc_Categoria,
				ID = c.id_Categoria,
				Ativo = c.ind_Ativo,
				Visitante = c.ind_Visitante
			}).ToList()
		};
	}

	internal static Result<ConfiguracaoCategoriaModel> ToModel(this Result<ConfiguracaoCategoria> configuracaoCategoria)
	{
		return new Result<ConfiguracaoCategoriaModel>
		{
			StatusCode = configuracaoCategoria.StatusCode,
			Sucesso = configuracaoCategoria.Sucesso,
			Mensagens = configuracaoCategoria.Mensagens,
			Quantidade = configuracaoCategoria.Quantidade,
			Dados = configuracaoCategoria.Dados == null ? null : new ConfiguracaoCategoriaModel
			{
				ID = configuracaoCategoria.Dados.id_ConfiguracaoCategoria,
				Categoria = configuracaoCategoria.Dados.id_Categoria,
				Empresa = configuracaoCategoria.Dados.id_Empresa,
				Departamento = configuracaoCategoria.Dados.id_Departamento,
				Areas = configuracaoCategoria.Dados.ConfiguracoesCategoriasAreas != null ?  configuracaoCategoria.Dados.ConfiguracoesCategoriasAreas.Select(a => a.id_Area).ToList() : null,
				Acessos = configuracaoCategoria.Dados.ConfiguracoesCategoriasAcessos != null ?  configuracaoCategoria.Dados.ConfiguracoesCategoriasAcessos.Select(a => a.id_Acesso).ToList() : null
			}
		};
	}

	internal static Result<List<ConfiguracaoCategoriaModel>> ToModel(this Result<List<ConfiguracaoCategoria>> configuracoesCategorias)
	{
		return new Result<List<ConfiguracaoCategoriaModel>>
		{
			StatusCode = configuracoesCategorias.StatusCode,
			Sucesso = configuracoesCategorias.Sucesso,
			Mensagens = configuracoesCategorias.Mensagens,
			Quantidade = configuracoesCategorias.Quantidade,
			Dados = configuracoesCategorias.Dados == null ? null : configuracoesCategorias.Dados
				.Select(c => new ConfiguracaoCategoriaModel
				{
					ID = c.id_ConfiguracaoCategoria,
					Categoria = c.id_Categoria,
					Empresa = c.id_Empresa,
					Departamento = c.id_Departamento,
					Areas = c.ConfiguracoesCategoriasAreas != null ?  c.ConfiguracoesCategoriasAreas.Select(a => a.id_Area).ToList() : null,
					Acessos = c.ConfiguracoesCategoriasAcessos != null ?  c.ConfiguracoesCategoriasAcessos.Select(a => a.id_Acesso).ToList() : null
				}).ToList()
		};
	}
}
