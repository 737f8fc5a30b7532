/*
 * Checks how the quantity-breakdown view model evaluates a line's formula: codes of other lines
 * stand for their Calc_Result, the value is rounded to the given decimals, and unusable formulas
 * throw.
 */
using System;
using System.Collections.ObjectModel;
using Xunit;

namespace EltaNix.Tests
{
    /// <summary>Quantity breakdown of a bill item (Izračun količin): the formula of a line.</summary>
    public class PRT_NivoKolTests
    {
        private static PRT_NivoKolViewModel Vrstice()
        {
            // As the PRT_NivoKol window creates it in its XAML.
            var vm = new PRT_NivoKolViewModel();
            vm.ocPRT_NivoKol = new ObservableCollection<PRT_NivoKol>
            {
                new PRT_NivoKol { Sif = "S1", Calc_Result = 2.5m },
                new PRT_NivoKol { Sif = "S2", Calc_Result = 4m },
                new PRT_NivoKol { Sif = "S3" },
            };
            return vm;
        }

        [Fact]
        public void FormulaUsesOtherLinesAndRounds()
        {
            PRT_NivoKolViewModel vm = Vrstice();

            // S1*S2 is 2.5*4 = 10, and "1,333" is read with a decimal comma, so 11.333 rounds to
            // 11.33 at two decimals; an empty formula gives 0.
            Assert.Equal(11.33m, vm.IzvediFormulo("S1*S2+1,333", 2));
            Assert.Equal(0m, vm.IzvediFormulo("", 2));
        }

        [Fact]
        public void FormulaWithLineWithoutResultOrWordIsRefused()
        {
            PRT_NivoKolViewModel vm = Vrstice();

            // S3 has no Calc_Result and "abc" matches no line code, so both are refused.
            Assert.Throws<Exception>(() => vm.IzvediFormulo("S1+S3", 2));
            Assert.Throws<Exception>(() => vm.IzvediFormulo("2*abc", 2));
        }

        [Fact]
        public void FormulaTellsApartCodesThatStartAlike()
        {
            var vm = new PRT_NivoKolViewModel();
            vm.ocPRT_NivoKol = new ObservableCollection<PRT_NivoKol>
            {
                new PRT_NivoKol { Sif = "S1", Calc_Result = 2.5m },
                new PRT_NivoKol { Sif = "S10", Calc_Result = 4m },
            };

            // 2.5 + 4 = 6.5 shows that S10 is matched whole and not read as S1 followed by 0.
            Assert.Equal(6.5m, vm.IzvediFormulo("S1+S10", 2));
        }
    }
}
