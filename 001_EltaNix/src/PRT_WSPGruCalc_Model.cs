/*
 * Holds three data classes. PRT_WSPGruCalc pairs IDNivo and IDWSPGru with a list of tPRT_WSPVred
 * entries, each an IDWSPVred plus a Dopo flag. PRT_WSPGruCalc_Rezultat carries nullable values.
 */
using System.Collections.Generic;

namespace EltaNix
{
    public class tPRT_WSPVred
    {
        public int IDWSPVred { get; set; }
        public bool Dopo { get; set; }
    }
    public class PRT_WSPGruCalc
    {
        public int IDNivo { get; set; }
        public int IDWSPGru { get; set; }
        public List<tPRT_WSPVred> tPRT_WSPVred { get; set; }
        public PRT_WSPGruCalc()
        {
            // The list starts empty, so entries can be added at once.
            tPRT_WSPVred = new List<tPRT_WSPVred>();
        }
    } 

    public class PRT_WSPGruCalc_Rezultat
    {
        public decimal? RefCena { get; set; }
        public decimal? RefFaktor { get; set; }
        public decimal? RefFaktorNaCeloto { get; set; }
        public decimal? RefPribitekCen { get; set; }
        public bool? IzrCene { get; set; }
    }  
}
