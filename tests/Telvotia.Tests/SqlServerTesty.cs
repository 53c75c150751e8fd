/*
 * Runs the Sql helper methods against the fixture database: it inserts warehouse row 901, reads it
 * back as a scalar and as a DataTable, and checks that table-existence lookups succeed or fail as
 * expected.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Telvotia.DBUtils;
using Xunit;

namespace Telvotia.Tests
{
    [Collection("Baza")]
    public class SqlServerTesty
    {
        private Srodowisko m_Sr;
        public SqlServerTesty(Srodowisko sr) { m_Sr = sr; }

        [Fact]
        public void PomocnicySqlCzytajaIZapisujaWiersze()
        {
            SqlConnection conn = m_Sr.Polaczenie();
            Assert.True(Sql.ExecuteCommand("INSERT INTO sl_Magazyn (mag_Id, mag_Symbol, mag_Nazwa) VALUES (901, 'MAG9', 'Magazyn ' + 'testowy')", conn));
            // The lower-case 'mag9' must find 'MAG9', so the comparison is expected to ignore
            // case.
            Assert.Equal("Magazyn testowy", Sql.GetValueFromQuery("SELECT TOP 1 mag_Nazwa FROM dbo.sl_Magazyn WITH (NOLOCK) WHERE mag_Symbol = 'mag9'", conn));
            // Opis joins symbol, dash and id: 'MAG9' + '-' + '901' gives "MAG9-901"; the bit
            // column arrives as a bool.
            DataTable dt = Sql.TableFromQuery("SELECT mag_Id, ISNULL(mag_Symbol, '') + '-' + convert(varchar(10), mag_Id) As Opis, convert(bit, 1) As Zaznacz FROM sl_Magazyn WHERE mag_Id = 901", conn);
            Assert.Equal(901, dt.Rows[0]["mag_Id"]);
            Assert.Equal("MAG9-901", dt.Rows[0]["Opis"]);
            Assert.Equal(true, dt.Rows[0]["Zaznacz"]);
            Assert.True(Sql.ExistsInDB("sl_Magazyn", conn));
            Assert.False(Sql.ExistsInDB("nie_ma_takiej", conn));
        }
    }
}
