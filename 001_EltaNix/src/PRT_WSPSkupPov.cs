/*
 * Holds two IDWSPSkup identifiers, _Na and _Iz, with no logic.
 */
namespace EltaNix
{
    public class PRT_WSPSkupPov
    {
        public int IDWSPSkup_Na { get; set; }
        public int IDWSPSkup_Iz { get; set; }
    }
}
