/*
 * The lSteviloVrstic constructor fills a fixed list of Vrstica pairs in which Visina is 17 times
 * Vrs. For example, Vrs 1 gives 17 and Vrs 10 gives 170. VnosNivoWizard has only an empty
 * constructor.
 */
using System.Collections.Generic;

namespace EltaNix
{
    public class lSteviloVrstic
    {
        public List<Vrstica> Vrstice { get; set; }

        public lSteviloVrstic()
        {
            var points = new List<Vrstica>();
            points.Add(new Vrstica() { Vrs = 1, Visina = 17 });
            points.Add(new Vrstica() { Vrs = 2, Visina = 34 });
            points.Add(new Vrstica() { Vrs = 3, Visina = 51 });
            points.Add(new Vrstica() { Vrs = 4, Visina = 68 });
            points.Add(new Vrstica() { Vrs = 5, Visina = 85 });
            points.Add(new Vrstica() { Vrs = 10, Visina = 170 });
            // The last entry has no Vrs and does not follow the 17-per-Vrs pattern: its Visina is
            // 1000.
            points.Add(new Vrstica() { Vrs = null, Visina = 1000 });

            this.Vrstice = points;
        }
    }

    public class Vrstica
    {
        public int? Vrs { get; set; }
        public int Visina { get; set; }
    }

    public class VnosNivoWizard
    {
        public VnosNivoWizard() {

        }
    }
}
