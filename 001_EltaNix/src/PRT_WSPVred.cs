/*
 * Flat record whose fields carry the same names as the columns Wsp.LoadData reads into WspGroup.
 * IDWSPKor ties a row to a step, and VnoVred becomes InputRequired.
 */
namespace EltaNix
{
    public class PRT_WSPVred
    {
        public int? IDWSPKor { get; set; }
        public int IDWSPSkup { get; set; }
        public string SkupOpis { get; set; }
        public string Opis { get; set; }
        public int IDWSPVred { get; set; }
        public bool VnoVred { get; set; }
        public string IDS_MerEnot_SourceID { get; set; }
        public string KrOpis { get; set; }
        public string OrgOpis { get; set; }
        public string OrgOpom { get; set; }
        public string Vari { get; set; }
        public string Sif { get; set; }
    }
}
