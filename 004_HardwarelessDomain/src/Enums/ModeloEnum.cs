/*
 * Numbers the device models from 1; Hardwareless.IdModelo defaults to 1.
 */
namespace Hardwareless.Domain.Enums;

public enum ModeloEnum
{
    IdFace = 1,
    IdFaceMax = 2,
    IdBox = 3,
    IdBio = 4,
}
