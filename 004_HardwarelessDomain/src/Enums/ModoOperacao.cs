/*
 * Lists three operating modes numbered 0 to 2.
 */
namespace Hardwareless.Domain.Enums;

public enum ModoOperacao
{
    Standalone = 0,
    Pro = 1,
    Enterprise = 2
}
