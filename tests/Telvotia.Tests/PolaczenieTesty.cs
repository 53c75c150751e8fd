/*
 * Checks how Sql, SferaUtils and the BriralorApplication singleton open SQL Server connections,
 * and how they create InsERT objects (Subiekt, Rewizor, Gratyfikant, Gestor) bound to the ERP
 * database. The connection details come from several sources: the settings the Srodowisko fixture
 * stored, explicit arguments, an XML start file, a host's ADODB connection, and an existing
 * SqlConnection. Failing inputs such as an empty server or a missing file are expected to give
 * null instead of throwing. The last test round-trips a DataTable through an ADODB recordset.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Telvotia.DBUtils;
using Xunit;

namespace Telvotia.Tests
{
    /// <summary>The host's side of the report plug-in interface: it hands over its ADO connection.</summary>
    public class DaneZestawienia : ZestManLib.IZestawienieComDane
    {
        /// <summary>
        /// Created unopened; Connection hands the same object out through the interface, so code
        /// that only sees IZestawienieComDane reaches this ADODB connection.
        /// </summary>
        public ADODB.Connection Polaczenie = new ADODB.Connection();
        public object Connection { get { return Polaczenie; } }
    }

    [Collection("Baza")]
    public class PolaczenieTesty
    {
        private Srodowisko m_Sr;
        public PolaczenieTesty(Srodowisko sr) { m_Sr = sr; }

        /// <summary>
        /// Writes start{n}.xml in the fixture folder and returns its path; for nProdukt 4 that is
        /// start4.xml with Produkt 4, operator Szef and the fixture's server, user and password.
        /// </summary>
        private string PlikStartowy(int nProdukt)
        {
            string strPlik = Path.Combine(m_Sr.Katalog, "start" + nProdukt + ".xml");
            File.WriteAllText(strPlik, "<Konfiguracja><Serwer>" + m_Sr.Serwer_Adres + "</Serwer><Baza>ERP</Baza><Autentykacja>0</Autentykacja>" +
                "<Uzytkownik>sa</Uzytkownik><Haslo>haslo</Haslo><Operator>Szef</Operator><Produkt>" + nProdukt + "</Produkt></Konfiguracja>");
            return strPlik;
        }

        [Fact]
        public void PolaczenieZZapisanychUstawien()
        {
            BriralorApplication app = BriralorApplication.getInstance();
            // These values come from the registry keys the fixture wrote; the password was stored
            // through ScramblePass but reads back as "haslo".
            Assert.Equal(m_Sr.Serwer_Adres, app.getSerwer());
            Assert.Equal("ERP", app.getBaza());
            Assert.Equal(0, app.getAutentykacja());
            Assert.Equal("sa", app.getUzytkownik());
            Assert.Equal("haslo", app.getHaslo());
            Assert.Equal(ConnectionState.Open, app.get_SqlConnection().State);
            // An unknown instance suffix is expected to give null, not an exception.
            Assert.Null(app.get_SqlConnection_EX("\\Inna"));
            Assert.Equal("ERP", Sql.PrepareConnection(m_Sr.Serwer_Adres, "ERP", "sa", "", false).Database);
            // An empty server is expected to give null.
            Assert.Null(Sql.PrepareConnection("", "ERP", "sa", "x", false));
            string strLog = Path.Combine(m_Sr.Katalog, "polaczenie.txt");
            // With password "x" the call is expected to return null yet still write the log file
            // at strLog.
            Assert.Null(Sql.PrepareConnectionExLog(m_Sr.Serwer_Adres, "ERP", "sa", "x", true, strLog));
            Assert.True(File.Exists(strLog));
        }

        [Fact]
        public void ObiektSferyZUstawienIPlikuStartowego()
        {
            BriralorApplication app = BriralorApplication.getInstance();
            // Stored operator name, expected below as OperatorNazwa.
            app.WriteStringToRegistry("GTUser", "Szef");
            object objGT = null;
            SqlConnection conn = app.get_SqlConnectionWithSferaObj(InsERT.ProduktEnum.gtaProduktSubiekt, ref objGT);
            InsERT.Subiekt subiekt = (InsERT.Subiekt)objGT;
            Assert.Equal("ERP", conn.Database);
            Assert.Equal("ERP", subiekt.Baza.Nazwa);
            Assert.Equal(m_Sr.Serwer_Adres, subiekt.Baza.Serwer);
            Assert.Equal("Szef", subiekt.OperatorNazwa);
            // The InsERT object is expected to hold its own open ADO.NET connection.
            Assert.Equal(ConnectionState.Open, ((SqlConnection)subiekt.Baza.PolaczenieAdoNet4_0).State);

            // Reset before each call so the type check that follows sees only what that call
            // returned through ref.
            objGT = null;
            app.getGTObjectWTleNowy(InsERT.ProduktEnum.gtaProduktRewizor, ref objGT);
            Assert.IsType<InsERT.Rewizor>(objGT);
            objGT = null;
            // Here the operator is passed directly as "Kasia" rather than read from settings.
            Assert.NotNull(Sql.PrepareConnectionWTle(m_Sr.Serwer_Adres, "ERP", "sa", "x", false, InsERT.ProduktEnum.ProduktInsERTGratyfikant, "Kasia", "", ref objGT));
            Assert.Equal("Kasia", ((InsERT.Gratyfikant)objGT).OperatorNazwa);

            object oGT = null;
            string strBaza = "", strSerwer = "", strOperator = "";
            // Server, database and operator also come back through ref strings; the operator
            // "Szef" is read from start4.xml.
            conn = Sql.UruchomGTZXMLa(PlikStartowy(4), InsERT.ProduktEnum.ProduktInsERTGastro, false, ref oGT, ref strBaza, ref strSerwer, ref strOperator);
            Assert.Equal("ERP", conn.Database);
            Assert.Equal("Szef", strOperator);
            Assert.IsType<InsERT.Gestor>(oGT);
            Assert.Equal("ERP", Sql.UruchomGTZXML2015(PlikStartowy(1), InsERT.ProduktEnum.ProduktInsERTSubiekt, ref oGT).Database);
            Assert.Equal("ERP", SferaUtils.UruchomSubiekta(PlikStartowy(1)).Baza.Nazwa);
            // A start file that does not exist is expected to give null.
            Assert.Null(SferaUtils.UruchomSubiekta(Path.Combine(m_Sr.Katalog, "brak.xml")));

            Assert.IsType<InsERT.Subiekt>(Sql.GetSferaObjFromConnection(m_Sr.Polaczenie(), InsERT.ProduktEnum.ProduktInsERTSubiekt));
        }

        [Fact]
        public void PolaczenieZADOIZestawieniaHosta()
        {
            DaneZestawienia dane = new DaneZestawienia();
            // An OLE DB string with the same server and credentials as the fixture's settings.
            dane.Polaczenie.ConnectionString = "Provider=SQLOLEDB.1;Password=haslo;User ID=sa;Initial Catalog=ERP;Data Source=" + m_Sr.Serwer_Adres + ";";
            Assert.Equal("ERP", Sql.PrepareConnection(dane).Database);
            Assert.Equal("ERP", Sql.PrepareConnectionFromADO(dane.Polaczenie).Database);
            object objGT = null;
            // The same host connection, this time also creating a Subiekt object through objGT.
            Sql.PrepareConnection(dane, true, InsERT.ProduktEnum.ProduktInsERTSubiekt, ref objGT);
            Assert.Equal("ERP", ((InsERT.Subiekt)objGT).Baza.Nazwa);
        }

        [Fact]
        public void RecordsetIDataTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Nazwa", typeof(string));
            dt.Columns.Add("Cena", typeof(decimal));
            dt.Columns.Add("Data", typeof(DateTime));
            dt.Rows.Add(1, "Młotek", 12.5m, new DateTime(2024, 1, 15));
            // The second row has a null date, so the conversion must carry DBNull.
            dt.Rows.Add(2, "Gwóźdź", 0.1m, DBNull.Value);
            ADODB.Recordset rs = Sql.ConvertToRecordset(dt);
            // A decimal column is expected to become an adCurrency field.
            Assert.Equal(ADODB.DataTypeEnum.adCurrency, rs.Fields["Cena"].Type);

            DataTable wynik = Sql.RStoDT(rs);
            Assert.Equal(2, wynik.Rows.Count);
            Assert.Equal("Gwóźdź", wynik.Rows[1]["Nazwa"]);
            Assert.Equal(12.5m, wynik.Rows[0]["Cena"]);
            // The round trip is expected to keep the int column type and the 12.5 price.
            Assert.Equal(typeof(int), wynik.Columns["Id"].DataType);
            Assert.Equal(new DateTime(2024, 1, 15), wynik.Rows[0]["Data"]);
            // The report variant is given a fresh recordset and is expected to turn the currency
            // field back into decimal, with 0.1 in the second row.
            DataTable raport = Sql.RStoDT_Report(Sql.ConvertToRecordset(dt));
            Assert.Equal(typeof(decimal), raport.Columns["Cena"].DataType);
            Assert.Equal(0.1m, raport.Rows[1]["Cena"]);
        }
    }
}
