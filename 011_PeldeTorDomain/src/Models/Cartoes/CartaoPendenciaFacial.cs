/*
 * Card created from only an internal number and marked active; PIN, number, validity and type id
 * keep their defaults.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;

namespace PeldeTor.Domain.Models.Cartoes;

public class CartaoPendenciaFacial : Cartao
{
    public CartaoPendenciaFacial(string dsc_Interno)
    {
        this.dsc_Interno = dsc_Interno;
        this.ind_Ativo = 1;
    }

}
