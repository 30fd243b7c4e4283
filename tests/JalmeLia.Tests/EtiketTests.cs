/*
 * Runs JalmeLia.exe as a separate process with a label layout and a sample's values, then compares
 * the parameter lines its report writes to standard output.
 */
using System;
using System.IO;
using Xunit;

namespace JalmeLia.Tests
{
    /// <summary>The tube label printed from the program's start.</summary>
    public class EtiketTests
    {
        [Fact]
        public void ProgramPrintsTheLabelItIsGiven()
        {
            string cikti = Yardim.Calistir("JalmeLia.exe", Path.Combine(Yardim.Klasor, "Raporlar", "Barkod.repx"), "true", "1234567", "12345678901",
                "Ayse Yilmaz", "EDTA", "Biyokimya", "Dahiliye", "2026-12-13 10:30", "2026-12-12 09:15", "00123", "Aclik");
            // The number argument 00123 is expected back as 123, and the dates are built with
            // DateTime's current-culture ToString in the test process, so both processes must
            // format dates alike for this to match.
            Assert.Equal("prmBARKOD: 1234567\nprmKIMLIK: 12345678901\nprmADI: Ayse Yilmaz\nprmACIKLAMA: Aclik\n" +
                "prmISLEMTARIH: " + new DateTime(2026, 12, 13, 10, 30, 0) + "\nprmKAYITTARIH: " + new DateTime(2026, 12, 12, 9, 15, 0) +
                "\nprmNUMUNENUMARASI: 123\nprmSERVIS: Dahiliye\nprmTUP: EDTA\n", cikti);
        }

        [Fact]
        public void EmptyDateKeepsStoredDatesAndNumberButFillsTheText()
        {
            string cikti = Yardim.Calistir("JalmeLia.exe", Yardim.Sablon("prmBARKOD", "prmKIMLIK", "prmADI", "prmACIKLAMA", "prmISLEMTARIH", "prmKAYITTARIH", "prmNUMUNENUMARASI", "prmSERVIS", "prmTUP"),
                "true", "7", "111", "Ali Veli", "EDTA", "Biyokimya", "Dahiliye", "", "2026-12-12 09:15", "5", "Tokluk");
            // Sablon writes "stored" for every parameter, so these three lines expect the program
            // to leave both dates and the sample number as the layout had them when the first date
            // argument is empty, while the text parameters still get their values.
            Assert.Equal("prmBARKOD: 7\nprmKIMLIK: 111\nprmADI: Ali Veli\nprmACIKLAMA: Tokluk\nprmISLEMTARIH: stored\nprmKAYITTARIH: stored\n" +
                "prmNUMUNENUMARASI: stored\nprmSERVIS: Dahiliye\nprmTUP: EDTA\n", cikti);
        }
    }
}
