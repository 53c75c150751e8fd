// Stand-in for the ERP's COM API (namespace InsERT): an open document (SuDokument) and a stock-count
// document (IWcDokument). The caller opens them (here with new); they keep their positions in
// memory for the caller to read, as the program does until the document is saved. A position added
// for goods takes the goods' symbol, unit, VAT rate and retail net price from the database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace InsERT
{
    public class SuDokument
    {
        internal SqlConnection m_Conn;

        public SuDokument(Subiekt subiekt)
        {
            m_Conn = subiekt.Baza.Polaczenie;
            Pozycje = new SuPozycje(this);
            DataWystawienia = DateTime.Today;
            MagazynNadawczyId = 1;
            KontrahentId = DBNull.Value;
        }

        public SuPozycje Pozycje { get; private set; }
        public object KontrahentId { get; set; }
        public object KategoriaId { get; set; }
        public object MagazynNadawczyId { get; set; }
        public DateTime DataWystawienia { get; set; }
        public DateTime DataMagazynowa { get; set; }
        public DateTime DataZakonczeniaDostawy { get; set; }
        public DateTime DataOtrzymania { get; set; }
        public string Uwagi { get; set; }
        public string NumerOryginalny { get; set; }
        public object Numer { get; set; }
        public decimal PlatnoscGotowkaKwota { get; set; }
        public decimal PlatnoscPrzelewKwota { get; set; }
        public decimal PlatnoscKartaKwota { get; set; }
        public decimal PlatnoscRatyKwota { get; set; }
        public decimal PlatnoscKredytKwota { get; set; }
        public DateTime PlatnoscKredytTermin { get; set; }
        public bool Wyswietlony { get; private set; }

        public object WartoscBrutto
        {
            get
            {
                decimal suma = 0;
                foreach (SuPozycja poz in Pozycje)
                    suma += poz.WartoscBrutto;
                return suma;
            }
        }

        /// <summary>Stands for the program's document window: the document is shown to the user.</summary>
        public void Wyswietl(bool b) { Wyswietlony = true; }
    }

    public class SuPozycje : Kolekcja<SuPozycja>
    {
        private SuDokument m_Dok;
        internal SuPozycje(SuDokument dok) { m_Dok = dok; }

        public object Dodaj(object oIdTowaru)
        {
            SqlCommand cmd = new SqlCommand("SELECT tw_Symbol, tw_JednMiary, tw_IdVatSp, tc_CenaNetto1, vat_Stawka FROM tw__Towar " +
                "LEFT JOIN tw_Cena ON tc_IdTowar = tw_Id LEFT JOIN sl_StawkaVAT ON vat_Id = tw_IdVatSp WHERE tw_Id = @id", m_Dok.m_Conn);
            cmd.Parameters.AddWithValue("@id", Convert.ToInt32(oIdTowaru));
            DataTable tbl = new DataTable();
            new SqlDataAdapter(cmd).Fill(tbl);
            if (tbl.Rows.Count == 0)
                throw new ArgumentException("Nie ma towaru o identyfikatorze " + oIdTowaru);
            DataRow r = tbl.Rows[0];
            SuPozycja poz = new SuPozycja(m_Dok);
            poz.TowarId = Convert.ToInt32(oIdTowaru);
            poz.TowarSymbol = r["tw_Symbol"];
            poz.Jm = r["tw_JednMiary"] as string ?? "szt.";
            poz.VatId = r["tw_IdVatSp"] == DBNull.Value ? null : r["tw_IdVatSp"];
            poz.m_StawkaVat = r["vat_Stawka"] == DBNull.Value ? 0 : Convert.ToDecimal(r["vat_Stawka"]);
            poz.CenaNettoPrzedRabatem = r["tc_CenaNetto1"] == DBNull.Value ? 0 : Convert.ToDecimal(r["tc_CenaNetto1"]);
            return Dodany(poz);
        }

        public object DodajUslugeJednorazowa()
        {
            SuPozycja poz = new SuPozycja(m_Dok);
            poz.TowarId = DBNull.Value;
            poz.TowarSymbol = DBNull.Value;
            poz.Jm = "szt.";
            return Dodany(poz);
        }
    }

    public class SuPozycja
    {
        private SuDokument m_Dok;
        internal decimal m_StawkaVat;
        private object m_VatId;

        internal SuPozycja(SuDokument dok) { m_Dok = dok; Opis = ""; UslJednNazwa = ""; }

        public object TowarId { get; internal set; }
        public object TowarSymbol { get; internal set; }
        public string UslJednNazwa { get; set; }
        public string Jm { get; set; }
        public decimal IloscJm { get; set; }
        public object Ilosc { get { return IloscJm; } }
        public decimal CenaNettoPrzedRabatem { get; set; }
        public decimal RabatProcent { get; set; }
        public string Opis { get; set; }
        public DateTime Termin { get; set; }
        public object DostawaId { get; private set; }

        public object VatId
        {
            get { return m_VatId; }
            set
            {
                m_VatId = value;
                SqlCommand cmd = new SqlCommand("SELECT vat_Stawka FROM sl_StawkaVAT WHERE vat_Id = @id", m_Dok.m_Conn);
                cmd.Parameters.AddWithValue("@id", value ?? DBNull.Value);
                object o = cmd.ExecuteScalar();
                m_StawkaVat = o == null || o == DBNull.Value ? 0 : Convert.ToDecimal(o);
            }
        }

        public decimal CenaBruttoPrzedRabatem
        {
            get { return Math.Round(CenaNettoPrzedRabatem * (100 + m_StawkaVat) / 100, 2); }
            set { CenaNettoPrzedRabatem = Math.Round(value * 100 / (100 + m_StawkaVat), 2); }
        }

        internal decimal WartoscBrutto
        {
            get { return Math.Round(CenaBruttoPrzedRabatem * (100 - RabatProcent) / 100 * IloscJm, 2); }
        }

        /// <summary>A delivery code that names no delivery of this goods is refused, as the program does.</summary>
        public string KodDostawy
        {
            set
            {
                foreach (SuDostawa dostawa in PodajDostepneDostawy().Dostawy)
                    if (dostawa.KodDostawy.ToString() == value)
                    {
                        DostawaId = dostawa.DostawaId;
                        return;
                    }
                throw new ArgumentException("Nie ma dostawy o kodzie " + value);
            }
        }

        /// <summary>The goods' receipts still in stock (dok_MagRuch rows with a positive quantity).</summary>
        public SuDostawy PodajDostepneDostawy()
        {
            SuDostawy dostawy = new SuDostawy();
            SqlCommand cmd = new SqlCommand("SELECT mr_Id, mr_Id FROM dok_MagRuch WHERE mr_TowId = @id AND mr_Ilosc > 0 AND mr_DoId IS NULL", m_Dok.m_Conn);
            cmd.Parameters.AddWithValue("@id", TowarId);
            DataTable tbl = new DataTable();
            new SqlDataAdapter(cmd).Fill(tbl);
            foreach (DataRow r in tbl.Rows)
                dostawy.Dostawy.Dodany(new SuDostawa { DostawaId = r[0], KodDostawy = r[1].ToString() });
            return dostawy;
        }

        /// <summary>
        /// The quantity is ignored and only the delivery is recorded, while in the ERP Dysponuj
        /// assigns that quantity of the position from the given delivery.
        /// </summary>
        public void Dysponuj(object oDostawaId, object oIlosc)
        {
            DostawaId = oDostawaId;
        }
    }

    public class SuDostawa { public object DostawaId { get; internal set; } public object KodDostawy { get; internal set; } }
    public class SuDostawyKolekcja : Kolekcja<SuDostawa> { }
    public class SuDostawy { public SuDostawy() { Dostawy = new SuDostawyKolekcja(); } public SuDostawyKolekcja Dostawy { get; private set; } }

    public class IWcDokument
    {
        public IWcDokument() { Pozycje = new IWcPozycje(); }
        public IWcPozycje Pozycje { get; private set; }
    }

    public class IWcPozycja { public object TowarId { get; internal set; } public object StanFaktyczny { get; set; } }
    public class IWcPozycje : Kolekcja<IWcPozycja> { public object Dodaj(object oIdTowaru) { return Dodany(new IWcPozycja { TowarId = oIdTowaru }); } }
}
