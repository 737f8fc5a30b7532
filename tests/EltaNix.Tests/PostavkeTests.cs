using System.Collections.Generic;
using System.Reflection;
using Xunit;

namespace EltaNix.Tests
{
    /// <summary>
    /// Items of a bill or offer: the calculation ("Preračunaj", PonudbeKalkulacija.PreracunNivojevPoDok),
    /// the item-description wizard (Wsp) and which items the document's attributes leave editable.
    /// </summary>
    public class PostavkeTests
    {
        [Fact]
        public void DocumentCalculationPricesItemsAndSumsSectionsAndDocument()
        {
            // The steps of PreracunNivojevPoDok that work on the level tree in memory, in its order
            // (reading the tree, percentage items and writing go through the database).
            var sekcija = new Prt_Nivo { IDS_NivoTip = 1, PopProcLas = 10m };
            var a = new Prt_Nivo { IDS_NivoTip = 2, Kol = 3m, CenaPonBrezPopLas = 10m, CenaObrBrezPop = 10m, KolIzv = 2m, KolObr = 2m };
            var b = new Prt_Nivo { IDS_NivoTip = 2, Kol = 2m, CenaPonBrezPopLas = 5m, PopProcLas = 0m, DdvProcLas = 9.5m, CenaObrBrezPop = 5m, KolIzv = 1m };
            sekcija.lstPodnivoji.AddRange(new[] { a, b });
            var dok = new Prt_Dok { DdvProcLas = 22m, StDecVred = 2, StDecCena = 2, lPrt_Nivo = new List<Prt_Nivo> { sekcija } };

            var kalk = typeof(mFunctions).Assembly.GetType("EltaNix.PonudbeKalkulacija");
            foreach (string korak in new[] { "PreracunVrednostiPoNivojih", "PrerecunVsotPoNivojih", "PreracunVsotZaDokument" })
                kalk.GetMethod(korak, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null, dok });

            // The section's discount and the document's VAT reach an item without its own.
            Assert.Equal(("1.1", 2, 30m, 27m, 32.94m), (a.Sif, a.ZapDok, a.VredBrezPop, a.Vred, a.VredBru));
            Assert.Equal(("1.2", 10m, 10m, 10.95m), (b.Sif, b.VredBrezPop, b.Vred, b.VredBru));
            Assert.Equal((40m, 37m, 43.89m, 25m), (sekcija.VredBrezPop, sekcija.Vred, sekcija.VredBru, sekcija.VredIzvBrezPop));
            // Billed VAT is taken on the discounted net; a section holds its items' VAT and discount.
            Assert.Equal((18m, 21.96m, 3.96m), (a.VredObr, a.VredObrBru, a.VredObrDdv));
            Assert.Equal((6.89m, 3m), (sekcija.VredDdv, sekcija.VredPop));
            Assert.Equal((40m, 37m, 43.89m, 25m), (dok.VredBrezPop, dok.Vred, dok.VredBru, dok.VredIzvBrezPop));
        }

        [Fact]
        public void BillOfQuantitiesPricesATopLevelItemWithoutChildren()
        {
            // The steps of PopisiKalkulacija.PreracunPopisa on the level tree in memory, in its order.
            var postavka = new Prt_Nivo { IDS_NivoTip = 2, Kol = 3m, CenaPpd = 2.5m, VredPpd = 99m };
            var sekcija = new Prt_Nivo { IDS_NivoTip = 1 };
            sekcija.lstPodnivoji.Add(new Prt_Nivo { IDS_NivoTip = 2, Kol = 2m, CenaPpd = 4m });
            var dok = new Prt_Dok { StDecVred = 2, lPrt_Nivo = new List<Prt_Nivo> { postavka, sekcija } };

            var kalk = typeof(mFunctions).Assembly.GetType("EltaNix.PopisiKalkulacija");
            foreach (string korak in new[] { "PreracunVrednostiPoNivojih", "PrerecunVsotPoNivojih", "PreracunVsotZaDokument" })
                kalk.GetMethod(korak, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null, dok });

            Assert.Equal((7.5m, 8m, 15.5m), (postavka.VredPpd, sekcija.VredPpd, dok.VredPpd));
        }

        [Fact]
        public void WizardChoicesMakeCodeAndDescriptions()
        {
            // PRT_Nivo_VnosWizardView shows CalcResult and Result.DopoOpis after each choice.
            var wsp = new Wsp(null) { Vari = "A", Sif = "B", IDS_VrsDel_KrOpis = "Zid", Opis_app_Jez_Element = "Zidovi", IDS_MerEnot = "m2" };
            wsp.Steps.Add(new WspStep { Index = 2, Dopo = true, SelectedValueID = 20, SelectedValueInput = "25 cm",
                Groups = new List<WspGroup> { new WspGroup { ValueID = 20, Sif = "D", OrgOpis = "debelina", IDS_MerEnot_SourceID = "m3" } } });
            wsp.Steps.Add(new WspStep { Index = 1, SelectedValueID = 10,
                Groups = new List<WspGroup> { new WspGroup { ValueID = 11, Sif = "Y" }, new WspGroup { ValueID = 10, Sif = "C", KrOpis = "opeka", OrgOpis = "iz opeke", OrgOpom = "suho" } } });
            wsp.Steps.Add(new WspStep { Index = 0, Groups = new List<WspGroup> { new WspGroup { Sif = "Z" } } });

            Assert.Equal("Zidovi , iz opeke", wsp.CalcResult());
            WspResult r = wsp.Result;
            Assert.Equal(("AB CD", "Zid , opeka", "debelina 25 cm", "suho", "m3"), (r.Wsp, r.KrOpis, r.DopoOpis, r.OrgOpom, r.IDS_MerEnot_SourceID));
        }

        [Fact]
        public void DocumentAttributesOpenAndLockItemsByWholeCodeSegments()
        {
            // Edit and lock lists (PRT_DokAtr) as PopisiView and the item readers apply them.
            var nic = new List<string>();
            Assert.True(mFunctions.VrniStatusAtributaNivojaEditLock(nic, nic, "3.1"));
            Assert.True(mFunctions.VrniStatusAtributaNivojaEditLock(new List<string> { "1.2" }, nic, "1.2.3"));
            Assert.False(mFunctions.VrniStatusAtributaNivojaEditLock(new List<string> { "1.2" }, nic, "1.20"));
            Assert.False(mFunctions.VrniStatusAtributaNivojaEditLock(new List<string> { "-1" }, new List<string> { "1" }, "1.4"));
            Assert.True(mFunctions.VrniStatusAtributaNivojaEditLock(new List<string> { "-1" }, new List<string> { "1" }, "2.4"));
        }
    }
}
