/*
 * Carries one person's data for creation on a device, with defaults giving a card valid ten years
 * and a 0000 to 2359 window.
 */
using System;
using System.Collections.Generic;

namespace Hardwareless.Domain.Entities
{
    public class CriarPessoaHardwareless
    {
        public string PIN { get; set; } = string.Empty;
        public string Nome { get; set; } = string.Empty;
        public string CartaoNumero { get; set; } = "0";
        /// <summary>
        /// DateTime.Now is read as each instance is built, so the default expiry depends on
        /// construction time.
        /// </summary>
        public DateTime CartaoValidade { get; set; } = DateTime.Now.AddYears(10);
        public List<bool> DiasSemana { get; set; } = new List<bool> { true, true, true, true, true, true, true };
        public string InicioIntervalo { get; set; } = "0000";
        public string FimIntervalo { get; set; } = "2359";
        public string? FotoBase64 { get; set; }
        public int IdEquipamento { get; set; }
    }
}
