-- Stand-in for SQL Server with the ERP's database: the ERP tables and columns that the library's SQL
-- touches (money, datetime, bit and int keep their SQL Server names; money columns store REAL values).
CREATE TABLE tw__Towar (
  tw_Id int,
  tw_Symbol varchar(255) COLLATE NOCASE,
  tw_Nazwa varchar(255) COLLATE NOCASE,
  tw_Opis varchar(4000) COLLATE NOCASE,
  tw_Rodzaj int,
  tw_Zablokowany bit NOT NULL DEFAULT 0,
  tw_IdGrupa int,
  tw_IdVatSp int,
  tw_IdVatZak int,
  tw_Uwagi varchar(4000) COLLATE NOCASE,
  tw_Charakterystyka varchar(4000) COLLATE NOCASE,
  tw_PelnaCharakterystyka varchar(4000) COLLATE NOCASE,
  tw_DostSymbol varchar(255) COLLATE NOCASE,
  tw_PodstKodKresk varchar(255) COLLATE NOCASE,
  tw_JednMiary varchar(255) COLLATE NOCASE,
  tw_JednMiaryZak varchar(255) COLLATE NOCASE,
  tw_JednMiarySprz varchar(255) COLLATE NOCASE,
  tw_Pole1 varchar(255) COLLATE NOCASE,
  tw_Pole2 varchar(255) COLLATE NOCASE,
  tw_Pole3 varchar(255) COLLATE NOCASE,
  tw_Pole4 varchar(255) COLLATE NOCASE,
  tw_Pole5 varchar(255) COLLATE NOCASE,
  tw_Pole6 varchar(255) COLLATE NOCASE,
  tw_Pole7 varchar(255) COLLATE NOCASE,
  tw_Pole8 varchar(255) COLLATE NOCASE,
  tw_PKWiU varchar(255) COLLATE NOCASE,
  tw_SWW varchar(255) COLLATE NOCASE,
  tw_IdDostawcy int,
  tw_IdProducenta int,
  tw_UrzNazwa varchar(255) COLLATE NOCASE,
  tw_PLU int,
  tw_StanMin money real,
  tw_WWW varchar(255) COLLATE NOCASE,
  tw_Masa money real,
  tw_Objetosc money real,
  tw_Szerokosc money real,
  tw_Glebokosc money real,
  tw_Wysokosc money real,
  tw_KodCN varchar(255) COLLATE NOCASE,
  tw_KodTowaru varchar(255) COLLATE NOCASE,
  tw_IdKrajuPochodzenia int,
  tw_SklepInternetowy bit NOT NULL DEFAULT 0,
  tw_SerwisAukcyjny bit NOT NULL DEFAULT 0,
  tw_SprzedazMobilna bit NOT NULL DEFAULT 0,
  tw_OtwartaCena bit NOT NULL DEFAULT 0,
  tw_DoWazenia bit NOT NULL DEFAULT 0,
  tw_IdModel int,
  tw_IdUJM int
);
CREATE TABLE tw_Cena (
  tc_Id int,
  tc_IdTowar int,
  tc_CenaNetto0 money real,
  tc_CenaNetto1 money real,
  tc_CenaNetto2 money real,
  tc_CenaNetto3 money real,
  tc_CenaNetto4 money real,
  tc_CenaNetto5 money real,
  tc_CenaNetto6 money real,
  tc_CenaNetto7 money real,
  tc_CenaNetto8 money real,
  tc_CenaNetto9 money real,
  tc_CenaNetto10 money real,
  tc_CenaBrutto0 money real,
  tc_CenaBrutto1 money real,
  tc_CenaBrutto2 money real,
  tc_CenaBrutto3 money real,
  tc_CenaBrutto4 money real,
  tc_CenaBrutto5 money real,
  tc_CenaBrutto6 money real,
  tc_CenaBrutto7 money real,
  tc_CenaBrutto8 money real,
  tc_CenaBrutto9 money real,
  tc_CenaBrutto10 money real,
  tc_Narzut0 money real,
  tc_Narzut1 money real,
  tc_Narzut2 money real,
  tc_Narzut3 money real,
  tc_Narzut4 money real,
  tc_Narzut5 money real,
  tc_Narzut6 money real,
  tc_Narzut7 money real,
  tc_Narzut8 money real,
  tc_Narzut9 money real,
  tc_Narzut10 money real,
  tc_Marza0 money real,
  tc_Marza1 money real,
  tc_Marza2 money real,
  tc_Marza3 money real,
  tc_Marza4 money real,
  tc_Marza5 money real,
  tc_Marza6 money real,
  tc_Marza7 money real,
  tc_Marza8 money real,
  tc_Marza9 money real,
  tc_Marza10 money real,
  tc_Zysk0 money real,
  tc_Zysk1 money real,
  tc_Zysk2 money real,
  tc_Zysk3 money real,
  tc_Zysk4 money real,
  tc_Zysk5 money real,
  tc_Zysk6 money real,
  tc_Zysk7 money real,
  tc_Zysk8 money real,
  tc_Zysk9 money real,
  tc_Zysk10 money real,
  tc_PodstawaKC int,
  tc_CenaZakupu money real
);
CREATE TABLE tw_Parametr (
  twp_Id int,
  twp_Nazwa1 varchar(255) COLLATE NOCASE,
  twp_Nazwa2 varchar(255) COLLATE NOCASE,
  twp_Nazwa3 varchar(255) COLLATE NOCASE,
  twp_Nazwa4 varchar(255) COLLATE NOCASE,
  twp_Nazwa5 varchar(255) COLLATE NOCASE,
  twp_Nazwa6 varchar(255) COLLATE NOCASE,
  twp_Nazwa7 varchar(255) COLLATE NOCASE,
  twp_Nazwa8 varchar(255) COLLATE NOCASE,
  twp_NazwaCeny1 varchar(255) COLLATE NOCASE,
  twp_NazwaCeny2 varchar(255) COLLATE NOCASE,
  twp_NazwaCeny3 varchar(255) COLLATE NOCASE,
  twp_NazwaCeny4 varchar(255) COLLATE NOCASE,
  twp_NazwaCeny5 varchar(255) COLLATE NOCASE,
  twp_NazwaCeny6 varchar(255) COLLATE NOCASE,
  twp_NazwaCeny7 varchar(255) COLLATE NOCASE,
  twp_NazwaCeny8 varchar(255) COLLATE NOCASE,
  twp_NazwaCeny9 varchar(255) COLLATE NOCASE,
  twp_NazwaCeny10 varchar(255) COLLATE NOCASE,
  twp_WalutaCeny1 varchar(255) COLLATE NOCASE,
  twp_WalutaCeny2 varchar(255) COLLATE NOCASE,
  twp_WalutaCeny3 varchar(255) COLLATE NOCASE,
  twp_WalutaCeny4 varchar(255) COLLATE NOCASE,
  twp_WalutaCeny5 varchar(255) COLLATE NOCASE,
  twp_WalutaCeny6 varchar(255) COLLATE NOCASE,
  twp_WalutaCeny7 varchar(255) COLLATE NOCASE,
  twp_WalutaCeny8 varchar(255) COLLATE NOCASE,
  twp_WalutaCeny9 varchar(255) COLLATE NOCASE,
  twp_WalutaCeny10 varchar(255) COLLATE NOCASE
);
CREATE TABLE tw_CechaTw (
  cht_Id int,
  cht_IdTowar int,
  cht_IdCecha int
);
CREATE TABLE tw_KodKreskowy (
  kk_Id int,
  kk_IdTowar int,
  kk_Kod varchar(255) COLLATE NOCASE
);
CREATE TABLE tw_ZdjecieTw (
  zd_Id int,
  zd_IdTowar int,
  zd_Zdjecie varbinary,
  zd_Glowne bit NOT NULL DEFAULT 0
);
CREATE TABLE tw_Stan (
  st_TowId int,
  st_MagId int,
  st_Stan money real,
  st_StanRez money real,
  st_StanMin money real
);
CREATE TABLE tw_JednMiary (
  jm_Id int,
  jm_IdTowar int,
  jm_IdJednMiary varchar(255) COLLATE NOCASE,
  jm_Przelicznik money real
);
CREATE TABLE kh__Kontrahent (
  kh_Id int,
  kh_Symbol varchar(255) COLLATE NOCASE,
  kh_Zablokowany bit NOT NULL DEFAULT 0,
  kh_AdresDostawy bit NOT NULL DEFAULT 0,
  kh_Osoba bit NOT NULL DEFAULT 0,
  kh_Typ int,
  kh_Rodzaj int,
  kh_IdGrupa int,
  kh_Uwagi varchar(4000) COLLATE NOCASE,
  kh_WWW varchar(255) COLLATE NOCASE,
  kh_Email varchar(255) COLLATE NOCASE,
  kh_Regon varchar(255) COLLATE NOCASE,
  kh_Pesel varchar(255) COLLATE NOCASE,
  kh_GG varchar(255) COLLATE NOCASE,
  kh_Skype varchar(255) COLLATE NOCASE,
  kh_Powitanie varchar(255) COLLATE NOCASE,
  kh_Imie varchar(255) COLLATE NOCASE,
  kh_Nazwisko varchar(255) COLLATE NOCASE,
  kh_NrAnalitykaO varchar(255) COLLATE NOCASE,
  kh_NrAnalitykaD varchar(255) COLLATE NOCASE,
  kh_PodVATZarejestrowanyWUE bit NOT NULL DEFAULT 0,
  kh_CzynnyPodatnikVAT bit NOT NULL DEFAULT 0,
  kh_OdbiorcaDetaliczny bit NOT NULL DEFAULT 0,
  kh_CentrumObslugiRat bit NOT NULL DEFAULT 0,
  kh_CentrumAutoryzacjiKartPlatn bit NOT NULL DEFAULT 0,
  kh_KredytKupiecki bit NOT NULL DEFAULT 0,
  kh_MaxWartKred money real,
  kh_MaxWartDokKred money real,
  kh_MaxDokKred int,
  kh_MaxDniSp int,
  kh_IdFormaP int,
  kh_IdRabat int,
  kh_IdPoziomCen int,
  kh_IdOpiekun int,
  kh_IdRegion int,
  kh_IdZrodlo int,
  kh_DataPozyskania datetime,
  kh_Komunikat varchar(4000) COLLATE NOCASE,
  kh_KomunikatDataOd datetime,
  kh_KomunikatZawsze bit NOT NULL DEFAULT 0,
  kh_Pole1 varchar(255) COLLATE NOCASE,
  kh_Pole2 varchar(255) COLLATE NOCASE,
  kh_Pole3 varchar(255) COLLATE NOCASE,
  kh_Pole4 varchar(255) COLLATE NOCASE,
  kh_Pole5 varchar(255) COLLATE NOCASE,
  kh_Pole6 varchar(255) COLLATE NOCASE,
  kh_Pole7 varchar(255) COLLATE NOCASE,
  kh_Pole8 varchar(255) COLLATE NOCASE
);
CREATE TABLE kh_ParametrG (
  khp_Id int,
  khp_Nazwa1 varchar(255) COLLATE NOCASE,
  khp_Nazwa2 varchar(255) COLLATE NOCASE,
  khp_Nazwa3 varchar(255) COLLATE NOCASE,
  khp_Nazwa4 varchar(255) COLLATE NOCASE,
  khp_Nazwa5 varchar(255) COLLATE NOCASE,
  khp_Nazwa6 varchar(255) COLLATE NOCASE,
  khp_Nazwa7 varchar(255) COLLATE NOCASE,
  khp_Nazwa8 varchar(255) COLLATE NOCASE
);
CREATE TABLE kh_CechaKh (
  ck_Id int,
  ck_IdKhnt int,
  ck_IdCecha int
);
CREATE TABLE adr__Ewid (
  adr_Id int,
  adr_IdObiektu int,
  adr_TypAdresu int,
  adr_Nazwa varchar(255) COLLATE NOCASE,
  adr_NazwaPelna varchar(255) COLLATE NOCASE,
  adr_NIP varchar(255) COLLATE NOCASE,
  adr_Adres varchar(255) COLLATE NOCASE,
  adr_Ulica varchar(255) COLLATE NOCASE,
  adr_NrDomu varchar(255) COLLATE NOCASE,
  adr_NrLokalu varchar(255) COLLATE NOCASE,
  adr_Kod varchar(255) COLLATE NOCASE,
  adr_Miejscowosc varchar(255) COLLATE NOCASE,
  adr_Poczta varchar(255) COLLATE NOCASE,
  adr_Telefon varchar(255) COLLATE NOCASE,
  adr_Faks varchar(255) COLLATE NOCASE,
  adr_IdPanstwo int,
  adr_IdWojewodztwo int,
  adr_IdGminy int
);
CREATE TABLE adr_Historia (
  adrh_Id int,
  adrh_IdAdresu int,
  adrh_IdObiektu int,
  adrh_Nazwa varchar(255) COLLATE NOCASE,
  adrh_NazwaPelna varchar(255) COLLATE NOCASE,
  adrh_NIP varchar(255) COLLATE NOCASE,
  adrh_Adres varchar(255) COLLATE NOCASE,
  adrh_Kod varchar(255) COLLATE NOCASE,
  adrh_Miejscowosc varchar(255) COLLATE NOCASE
);
CREATE TABLE tel__Ewid (
  tel_Id int,
  tel_IdAdresu int,
  tel_Numer varchar(255) COLLATE NOCASE,
  tel_Rodzaj int,
  tel_Podstawowy bit NOT NULL DEFAULT 0
);
CREATE TABLE rb__RachBankowy (
  rb_Id int,
  rb_IdObiektu int,
  rb_TypObiektu int,
  rb_Numer varchar(255) COLLATE NOCASE,
  rb_Nazwa varchar(255) COLLATE NOCASE,
  rb_Podstawowy bit NOT NULL DEFAULT 0
);
CREATE TABLE dok__Dokument (
  dok_Id int,
  dok_Typ int,
  dok_Podtyp int,
  dok_MagId int,
  dok_Nr int,
  dok_NrPelny varchar(255) COLLATE NOCASE,
  dok_NrPelnyOryg varchar(255) COLLATE NOCASE,
  dok_DoDokId int,
  dok_DoDokNrPelny varchar(255) COLLATE NOCASE,
  dok_DoDokDataWyst datetime,
  dok_MscWyst varchar(255) COLLATE NOCASE,
  dok_DataWyst datetime,
  dok_DataMag datetime,
  dok_DataOtrzym datetime,
  dok_DataZakonczenia datetime,
  dok_TerminRealizacji datetime,
  dok_PlatTermin datetime,
  dok_PlatnikId int,
  dok_OdbiorcaId int,
  dok_PlatId int,
  dok_KartaId int,
  dok_KredytId int,
  dok_KatId int,
  dok_Tytul varchar(255) COLLATE NOCASE,
  dok_Podtytul varchar(255) COLLATE NOCASE,
  dok_Status int,
  dok_StatusEx int,
  dok_Uwagi varchar(4000) COLLATE NOCASE,
  dok_CenyPoziom int,
  dok_CenyTyp int,
  dok_Waluta varchar(255) COLLATE NOCASE,
  dok_WalutaKurs money real,
  dok_WartNetto money real,
  dok_WartVAT money real,
  dok_WartBrutto money real,
  dok_KwDoZaplaty money real,
  dok_KwGotowka money real,
  dok_KwKarta money real,
  dok_KwKredyt money real,
  dok_KwPrzelew money real,
  dok_MechanizmPodzielonejPlatnosci bit NOT NULL DEFAULT 0,
  dok_PersonelId int
);
CREATE TABLE dok_Pozycja (
  ob_Id int,
  ob_DokHanId int,
  ob_DokMagId int,
  ob_DoId int,
  ob_TowId int,
  ob_Znak int,
  ob_Ilosc money real,
  ob_IloscMag money real,
  ob_JM varchar(255) COLLATE NOCASE,
  ob_CenaNetto money real,
  ob_CenaBrutto money real,
  ob_Rabat money real,
  ob_VatId int,
  ob_VatProc money real,
  ob_WartNetto money real,
  ob_WartVAT money real,
  ob_WartBrutto money real,
  ob_Opis varchar(4000) COLLATE NOCASE,
  ob_NumerSeryjny varchar(255) COLLATE NOCASE,
  ob_Termin datetime
);
CREATE TABLE dok_MagRuch (
  mr_Id int,
  mr_SeriaId int,
  mr_PozId int,
  mr_DoId int,
  mr_TowId int,
  mr_MagId int,
  mr_Data datetime,
  mr_Ilosc money real,
  mr_Cena money real
);
CREATE TABLE dok_MagWart (
  mw_Id int,
  mw_SeriaId int,
  mw_PozId int,
  mw_Data datetime,
  mw_Cena money real,
  mw_Ilosc money real
);
CREATE TABLE iw__Dokument (
  iw_Id int,
  iw_MagId int,
  iw_KatId int,
  iw_NrPelny varchar(255) COLLATE NOCASE,
  iw_DataWyst datetime,
  iw_Podtytul varchar(255) COLLATE NOCASE,
  iw_Uwagi varchar(4000) COLLATE NOCASE,
  iw_Wartosc money real,
  iw_Status int
);
CREATE TABLE pd__Podmiot (
  pd_Id int,
  pd_LicNIP varchar(255) COLLATE NOCASE,
  pd_Regon varchar(255) COLLATE NOCASE,
  pd_Email varchar(255) COLLATE NOCASE
);
CREATE TABLE pd_Uzytkownik (
  uz_Id int,
  uz_Nazwisko varchar(255) COLLATE NOCASE,
  uz_Imie varchar(255) COLLATE NOCASE,
  uz_Identyfikator varchar(255) COLLATE NOCASE
);
CREATE TABLE pd_Blokada (
  bl_Id int,
  bl_BlokadaSubiekt datetime
);
CREATE TABLE pw_Pole (
  pwp_Id int,
  pwp_TypObiektu int,
  pwp_Pole varchar(255) COLLATE NOCASE,
  pwp_Nazwa varchar(255) COLLATE NOCASE,
  pwp_Typ int,
  pwp_Select varchar(4000) COLLATE NOCASE
);
CREATE TABLE pw_Dane (
  pwd_Id int,
  pwd_TypObiektu int,
  pwd_IdObiektu int,
  pwd_Tekst01 varchar(255) COLLATE NOCASE,
  pwd_Tekst02 varchar(255) COLLATE NOCASE,
  pwd_Tekst03 varchar(255) COLLATE NOCASE,
  pwd_Tekst04 varchar(255) COLLATE NOCASE,
  pwd_Tekst05 varchar(255) COLLATE NOCASE,
  pwd_Tekst06 varchar(255) COLLATE NOCASE,
  pwd_Tekst07 varchar(255) COLLATE NOCASE,
  pwd_Tekst08 varchar(255) COLLATE NOCASE,
  pwd_Tekst09 varchar(255) COLLATE NOCASE,
  pwd_Tekst10 varchar(255) COLLATE NOCASE,
  pwd_Liczba01 int,
  pwd_Liczba02 int,
  pwd_Liczba03 int,
  pwd_Liczba04 int,
  pwd_Liczba05 int,
  pwd_Liczba06 int,
  pwd_Liczba07 int,
  pwd_Liczba08 int,
  pwd_Liczba09 int,
  pwd_Liczba10 int,
  pwd_Kwota01 money real,
  pwd_Kwota02 money real,
  pwd_Kwota03 money real,
  pwd_Kwota04 money real,
  pwd_Kwota05 money real,
  pwd_Kwota06 money real,
  pwd_Kwota07 money real,
  pwd_Kwota08 money real,
  pwd_Kwota09 money real,
  pwd_Kwota10 money real,
  pwd_Data01 datetime,
  pwd_Data02 datetime,
  pwd_Data03 datetime,
  pwd_Data04 datetime,
  pwd_Data05 datetime,
  pwd_Data06 datetime,
  pwd_Data07 datetime,
  pwd_Data08 datetime,
  pwd_Data09 datetime,
  pwd_Data10 datetime,
  pwd_Fk01 int,
  pwd_Fk02 int,
  pwd_Fk03 int,
  pwd_Fk04 int,
  pwd_Fk05 int,
  pwd_Fk06 int,
  pwd_Fk07 int,
  pwd_Fk08 int,
  pwd_Fk09 int,
  pwd_Fk10 int
);
CREATE TABLE ins_Ident (
  ido_Typ int,
  ido_Nazwa varchar(255) COLLATE NOCASE,
  ido_Wartosc int
);
CREATE TABLE fl__Flagi (
  flg_Id int,
  flg_IdGrupy int,
  flg_Numer int,
  flg_Text varchar(255) COLLATE NOCASE
);
CREATE TABLE fl_Wartosc (
  flw_IdGrupyFlag int,
  flw_TypObiektu int,
  flw_IdObiektu int,
  flw_IdFlagi int,
  flw_Komentarz varchar(4000) COLLATE NOCASE,
  flw_IdUzytkownika int,
  flw_CzasOstatniejZmiany datetime
);
CREATE TABLE bib_Dokument (
  bib_Id int,
  bib_TypObiektu int,
  bib_IdObiektu int,
  bib_Nazwa varchar(255) COLLATE NOCASE,
  bib_Opis varchar(4000) COLLATE NOCASE,
  bib_Rozszerzenie varchar(255) COLLATE NOCASE,
  bib_Wersja int,
  bib_Zablokowany bit NOT NULL DEFAULT 0,
  bib_DataDodania datetime,
  bib_IdDodal int,
  bib_DataZmiany datetime,
  bib_IdZmienil int,
  bib_Rozmiar int,
  bib_Archiwalny bit NOT NULL DEFAULT 0,
  bib_IdFolderu int
);
CREATE TABLE bib_ZawartoscPliku (
  bip_Id int,
  bip_IdDokumentu int,
  bip_Zawartosc varbinary
);
CREATE TABLE sl_StawkaVAT (
  vat_Id int,
  vat_Symbol varchar(255) COLLATE NOCASE,
  vat_Nazwa varchar(255) COLLATE NOCASE,
  vat_Stawka money real,
  vat_CzyWidoczna bit NOT NULL DEFAULT 0
);
CREATE TABLE sl_GrupaTw (
  grt_Id int,
  grt_Nazwa varchar(255) COLLATE NOCASE,
  grt_NrAnalityka varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_GrupaKh (
  grk_Id int,
  grk_Nazwa varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_CechaTw (
  ctw_Id int,
  ctw_Nazwa varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_CechaKh (
  ckh_Id int,
  ckh_Nazwa varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_ModelTw (
  mdt_Id int,
  mdt_Nazwa varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_Kategoria (
  kat_Id int,
  kat_Nazwa varchar(255) COLLATE NOCASE,
  kat_Typ int,
  kat_Opis varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_Magazyn (
  mag_Id int,
  mag_Symbol varchar(255) COLLATE NOCASE,
  mag_Nazwa varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_Panstwo (
  pa_Id int,
  pa_Nazwa varchar(255) COLLATE NOCASE,
  pa_KodPanstwaUE varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_Wojewodztwo (
  woj_Id int,
  woj_Nazwa varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_Gmina (
  gm_Id int,
  gm_Nazwa varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_Waluta (
  wl_Symbol varchar(255) COLLATE NOCASE,
  wl_Nazwa varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_WalutaKurs (
  wk_Symbol varchar(255) COLLATE NOCASE,
  wk_Data datetime,
  wk_Sredni money real
);
CREATE TABLE sl_FormaPlatnosci (
  fp_Id int,
  fp_Nazwa varchar(255) COLLATE NOCASE,
  fp_Typ int,
  fp_Termin int
);
CREATE TABLE sl_Rabat (
  rt_Id int,
  rt_Nazwa varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_CrmRegion (
  reg_Id int,
  reg_Nazwa varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_CrmZrodloPozyskania (
  zpo_Id int,
  zpo_Nazwa varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_KrajPochodzenia (
  krp_Id int,
  krp_Kod varchar(255) COLLATE NOCASE,
  krp_Nazwa varchar(255) COLLATE NOCASE
);
CREATE TABLE sl_KodCN (
  kcn_Id int,
  kcn_Kod varchar(255) COLLATE NOCASE,
  kcn_Nazwa varchar(255) COLLATE NOCASE
);
-- A fresh ERP database holds one row of goods and contractor parameters (price level names).
INSERT INTO tw_Parametr (twp_Id, twp_NazwaCeny1, twp_NazwaCeny2, twp_NazwaCeny3) VALUES (1, 'Detaliczna', 'Hurtowa', 'Specjalna');
INSERT INTO kh_ParametrG (khp_Id) VALUES (1);
CREATE VIEW sysobjects AS SELECT name, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE 'X' END AS xtype, rowid AS id FROM sqlite_master;
