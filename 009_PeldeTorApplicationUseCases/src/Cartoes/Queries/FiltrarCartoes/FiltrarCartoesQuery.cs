/*
 * Describes a filtered card-listing request that carries the filter and paging values to its
 * handler and, through ICachedQuery, a cache key and a three-minute expiration.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Cartoes;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Cartoes.Queries.FiltrarCartoes
{
    public record FiltrarCartoesQuery(string cacheKey) : IQuery<List<Cartao>>, ICachedQuery
    {
        public TipoCartaoEnum? tipo;
        public int start;
        public int limit;
        public short? ativo;

        /// <summary>
        /// The key is built only from the constructor argument, not from tipo, start, limit or
        /// ativo, so cacheKey "abc" always gives "FiltrarCartoes-abc".
        /// </summary>
        public string Key { get; } = $"FiltrarCartoes-{cacheKey}";

        public TimeSpan? ExpirationTime { get; } = TimeSpan.FromMinutes(3);
    }
}
