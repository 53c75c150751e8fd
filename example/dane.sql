-- Dane przykładowe: firma, stawki VAT, magazyn i kilka towarów z cenami.
INSERT INTO adr__Ewid (adr_Id, adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_NazwaPelna, adr_NIP, adr_Miejscowosc) VALUES (1, 1, 8, 'Hurtownia Przykład', 'Hurtownia Przykład Sp. z o.o.', '725-000-00-00', 'Łódź');
INSERT INTO sl_StawkaVAT (vat_Id, vat_Symbol, vat_Nazwa, vat_Stawka, vat_CzyWidoczna) VALUES (1, '23', '23%', 23, 1), (2, '8', '8%', 8, 1);
INSERT INTO sl_Magazyn (mag_Id, mag_Symbol, mag_Nazwa) VALUES (1, 'MAG', 'Magazyn główny');
INSERT INTO tw__Towar (tw_Id, tw_Symbol, tw_Nazwa, tw_Rodzaj, tw_Zablokowany, tw_IdVatSp, tw_JednMiary) VALUES
 (1, 'MLO-01', 'Młotek stolarski', 1, 0, 1, 'szt.'), (2, 'MLO-02', 'Młotek murarski', 1, 0, 1, 'szt.'),
 (3, 'GWO-10', 'Gwoździe 10 mm', 1, 0, 1, 'kg'), (4, 'WKR-01', 'Wkrętarka', 1, 0, 1, 'szt.'), (5, 'USL-01', 'Montaż', 2, 0, 2, 'godz.');
INSERT INTO tw_Cena (tc_Id, tc_IdTowar, tc_CenaNetto1) VALUES (1, 1, 39.9), (2, 2, 45), (3, 3, 12.5), (4, 4, 299), (5, 5, 80);
