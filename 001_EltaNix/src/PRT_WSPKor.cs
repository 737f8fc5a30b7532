/*
 * Holds an ID, a description, an order number Zap and a Dopo flag.
 */
namespace EltaNix
{
    public class PRT_WSPKor
    {
        public int IDWSPKor { get; set; }
        public string Opis { get; set; }
        public int Zap { get; set; }
        public bool Dopo { get; set; }
    }
}
