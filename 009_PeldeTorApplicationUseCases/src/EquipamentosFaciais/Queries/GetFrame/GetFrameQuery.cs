/*
 * Query for one frame from the facial device given by idFacial, sized by altura and largura,
 * returned as a string.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Interfaces;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Queries.GetFrame;

public record GetFrameQuery : IQuery<string>
{
    public int idFacial { get; set; }
    public int altura { get; set; }
    public int largura { get; set; }
}
